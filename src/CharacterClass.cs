/*
 * Holds a character template and builds a live character from it. CreateCharacter instantiates the
 * prefab and rolls random pants, cap, hair and mask from the sprite arrays. It then copies the
 * stats onto the Slavik and its ManagerMissions, and only after that calls StartSettings, which
 * reads _damage to decide whether the weapon is shown. A null entry in the cap, hair or mask array
 * is a roll for none.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[CreateAssetMenu(fileName = "newcharacterclass", menuName = "CharacterClass")]
public class CharacterClass : ScriptableObject
{
    public GameObject _slavik;
    public string _name;
    public Sprite[] _bodyTexs;
    public int _hunger = 100, _hp = 100, _money, _reputation = 100, _damage=10;
    public bool _isSword, _isPickaxe;


    [Header("Backpack")]
    public bool _isBackpack;
    public List<string> _items = new List<string>();

    [Header("Cloths")]
    public Sprite[] _pants;
    public Sprite[] _leftPant;
    public Sprite[] _rightPant;

    [Header("Caps")]
    public Sprite[] _cap;

    [Header("Hairs")]
    public Sprite[] _hair;

    [Header("Masks")]
    public Sprite[] _mask;

    [Header("Work")]
    public bool _isWorking;
    public string _work;
    public string _balloonColor;

    public GameObject CreateCharacter(){
        GameObject slavik = Instantiate(_slavik);
        Slavik slavikScript = slavik.GetComponent<Slavik>();
        ManagerMissions manager = slavikScript._manager;
        CreateHair(manager);
        CreateBody(slavikScript);
        CreatePants(slavikScript);
        CreateHelmet(manager);
        CreateMask(manager);

        if(_items.Count!=0){
            CreateBackpack(manager);
        }
        
        
        if(_isBackpack){
            manager._backpack.SetActive(true);
        }

        if(_isSword){
            manager._weaponBack.SetActive(true);
        }

        if(_isPickaxe){
            manager._pickaxe.SetActive(true);
        }
        if(_isWorking){
            CreateWork(slavikScript);
        }

        slavikScript._balloonColor = _balloonColor;

        slavikScript._hp = _hp;
        slavikScript._hunger = _hunger;
        manager._reputation = _reputation;
        manager._money = _money;
        slavikScript._damage = _damage;
        // This call must come after _damage is copied, because StartSettings shows the weapon only
        // when _damage exceeds 10.
        slavik.GetComponent<Slavik>().StartSettings();

        slavik.name = _name;
        return slavik;
    }

    void CreateBody(Slavik slavik){
        // This expects at least six sprites, ordered head, body, left arm, right arm, left foot
        // and right foot.
        slavik._headT.sprite = _bodyTexs[0];
        slavik._bodyT.sprite = _bodyTexs[1];
        slavik._leftArmT.sprite = _bodyTexs[2];
        slavik._rightArmT.sprite = _bodyTexs[3];
        slavik._leftFeetT.sprite = _bodyTexs[4];
        slavik._rightFeetT.sprite = _bodyTexs[5];  
    }

    void CreatePants(Slavik slavik){
        if(_pants.Length==0){
            return;
        }
        // One index picks from all three pants arrays so the pieces match, and the leg arrays need
        // at least as many entries as _pants.
        int i = Random.Range(0, _pants.Length);
        slavik._bodyPan.sprite = _pants[i];
        slavik._leftPan.sprite = _leftPant[i];
        slavik._rightPan.sprite = _rightPant[i];
        
    }

    void CreateHelmet(ManagerMissions manager){
        // With int bounds, Random.Range excludes the upper one, so every entry is equally likely;
        // for example, [capA, null, capB] gives no cap one time in three. The array needs at least
        // one entry.
        int i = Random.Range(0, _cap.Length);
        if(_cap[i]!=null){
            manager._cap.SetActive(true);
            manager._cap.GetComponent<SpriteRenderer>().sprite = _cap[i];
        }
        
    }

    void CreateHair(ManagerMissions manager){
        int i = Random.Range(0, _hair.Length);
        if(_hair[i]!=null){
            // Unlike the cap and mask, the hair object is not activated here; it only gets its
            // sprite.
            manager._hair.GetComponent<SpriteRenderer>().sprite = _hair[i];
        }
    }

    void CreateMask(ManagerMissions manager){
        int i = Random.Range(0, _mask.Length);
        if(_mask[i]!=null){
            manager._mask.SetActive(true);
            manager._mask.GetComponent<SpriteRenderer>().sprite = _mask[i];
        }
    }
    
    void CreateWork(Slavik slavik){
        slavik._isWorking = true;
        slavik._work = _work;
    }

    
    private void CreateBackpack(ManagerMissions manager){
        foreach(string key in _items){
            // Items are appended, so anything already in the manager's list stays.
            manager._items.Add(key);
        }
    }

    

    
    
    
}
