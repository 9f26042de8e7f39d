/*
 * Works as a coin bank. Coins tagged "Money" that touch it are recognised by object name, added to
 * _sum and destroyed. Activation pays the balance back out one coin at a time through the
 * EconomyManager. Every change to _sum rewrites the label and plays a clip: the first clip for the
 * 1 and 10 coins, the second for all larger ones.
 */
using UnityEngine;

public class Bank : MonoBehaviour
{
    public EconomyManager _economyManager;
    public int _sum;
    public TextMesh _text;
    private void Start()
    {
        _text.text = _sum.ToString() + " Р";
    }
    public void OnCollisionEnter2D(Collision2D other)
    {
        if(other.gameObject.tag == "Money")
        {
            // Only the seven names listed are credited; a money object with any other name stays
            // in the scene and adds nothing.
            switch (other.gameObject.name)
            {
                case "1rub":
                    Add(1);
                    Destroy(other.gameObject);
                    break;
                case "10rub":
                    Add(10);
                    Destroy(other.gameObject);
                    break;
                case "50rub":
                    Add(50);
                    Destroy(other.gameObject);
                    break;
                case "100rub":
                    Add(100);
                    Destroy(other.gameObject);
                    break;
                case "500rub":
                    Add(500);
                    Destroy(other.gameObject);
                    break;
                case "1000rub":
                    Add(1000);
                    Destroy(other.gameObject);
                    break;
                case "5000rub":
                    Add(5000);
                    Destroy(other.gameObject);
                    break;
            }
        }
    }
    void Add(int money)
    {
        _sum += money;
        _text.text = _sum.ToString() + " Р";
        if (money == 1 || money == 10)
        {
            GetComponent<AudioSource>().PlayOneShot(_money[0]);
        }
        else
        {
           GetComponent<AudioSource>().PlayOneShot(_money[1]);
        }
    }
    public void Activation()
    {
        // Pays out the largest denomination that fits the balance, one coin per call. For example,
        // a balance of 730 drops a 500 and leaves 230. A balance of 0 does nothing.
        if(_sum >= 5000)
        {
            Drop(5000);
        }
        else if(_sum >= 1000)
        {
            Drop(1000);
        }
        else if (_sum >= 500)
        {
            Drop(500);
        }
        else if (_sum >= 100)
        {
            Drop(100);
        }
        else if (_sum >= 50)
        {
            Drop(50);
        }
        else if (_sum >= 10)
        {
            Drop(10);
        }
        else if (_sum > 0)
        {
            Drop(1);
        }
    }
    void Drop(int sum)
    {
        _sum -= sum;
        _text.text = _sum.ToString() + " Р";
        // The coin is requested one unit below the bank, and the label is updated before it
        // appears.
        _economyManager.Take(new Vector2(transform.position.x, transform.position.y - 1), sum);
        if(sum == 1 || sum == 10)
        {
            GetComponent<AudioSource>().PlayOneShot(_money[0]);
        }
        else
        {
            GetComponent<AudioSource>().PlayOneShot(_money[1]);
        }
    }
    public AudioClip[] _money;
}
