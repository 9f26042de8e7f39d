/*
 * Shows one page from _pages at a time, starting with the first. NextPage steps by the given
 * amount, clamped to the list bounds, hiding the old page and showing the new one.
 */
using System.Collections.Generic;
using UnityEngine;

public class Page : MonoBehaviour
{
    public List<GameObject> _pages = new List<GameObject>();
    private GameObject _currentPage;
    private int _currentNum;

    // Start is called before the first frame update
    private void Start()
    {
        // _pages must not be empty.
        _currentPage = _pages[0];
        _currentPage.SetActive(true);
    }

    public void NextPage(int _page)
    {
        // With three pages at index 2, NextPage(1) stays at 2 and shows the same page again.
        _currentNum = Mathf.Clamp(_currentNum + _page, 0, _pages.Count - 1);
        _currentPage.SetActive(false);
        _currentPage = _pages[_currentNum];
        _currentPage.SetActive(true);
    }
}
