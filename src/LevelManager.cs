/*
 * Handles quitting, opening the pause menu and asynchronous scene loading with a fill-style
 * progress display.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelManager : MonoBehaviour
{   
    public GameObject _menu;

    public  Cursor _cursor;
    public Hook _hook;
    public Cam _cam;

    public GameObject _loadScreen;
    public RectTransform _water;
    public RectTransform _liquid;
    public GameObject _joyStick;


    private void Update() 
    {
       
    }    

    public void ActQuit()
    {
        Application.Quit();
    }

    /// <summary>
    /// Disables the camera, hook, cursor and this component before showing the menu and hiding the
    /// joystick.
    /// </summary>
    public void Menu()
    {
        _cam.enabled = false;
        _hook.enabled = false;
        _cursor.enabled = false;
        this.enabled = false;
        _menu.SetActive(true);
        _joyStick.SetActive(false);
    }

    public void LoadSceneMethod(int _scene)
    {
        _loadScreen.SetActive(true);
        StartCoroutine(LoadAsync(_scene));
    }


    /// <summary>
    /// With activation off, loading stops at progress 0.9. Activation is then turned on after one
    /// yield, so the load completes. At 0.9, _water's y scale is 0.9 and _liquid's x scale is (1 -
    /// 0.9) / 2 = 0.05.
    /// </summary>
    IEnumerator LoadAsync(int _scene)
    {
        AsyncOperation loadAsync = SceneManager.LoadSceneAsync(_scene);       
        loadAsync.allowSceneActivation = false;

       while (!loadAsync.isDone)
        {    
            _water.localScale = new Vector2(_water.localScale.x, loadAsync.progress);   
            _liquid.localScale = new Vector2((1 - loadAsync.progress) / 2, _liquid.localScale.y);                              
            if(loadAsync.progress >= 0.9f && !loadAsync.allowSceneActivation) 
            {           
                yield return new WaitForSeconds(0);
                loadAsync.allowSceneActivation = true;
            }            
            yield return null;
        }
    }
}
