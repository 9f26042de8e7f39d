/*
 * Gives a placed engine block a job from its neighbours and runs it on fuel. Settings, called once
 * the engine sits in a ship or the terrain, looks at the four adjacent cells for a tank and a
 * device: a drill, saw or conveyor row, or failing those the ship's wheels. Activation then starts
 * a repeating coroutine that fires the drill or saw and draws fuel from the tank, while wheels are
 * spun in Update. When the tank runs dry or Activation(false) is called, the device is stopped.
 * _mode records which device is driven, -1 meaning none.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Engine : MonoBehaviour
{
    public Tank _tank;

    [Header("Mode - 0")]
    public List<Rigidbody2D> _wheels = new List<Rigidbody2D>();

    [Header("Mode - 1")]
    public Drill _drill;

    [Header("Mode - 2")]
    public SawBlock _saw;

    [Header("Mode - 3")]
    public List<Conveyor> _conveyor = new List<Conveyor>();

    /// <summary>
    /// Seconds between coroutine ticks; at 0.3 a full tank, drained 0.01 per tick, lasts 100 ticks
    /// or 30 seconds.
    /// </summary>
    public float _speed = 0.3f; 

    [Header("Base")]
    int _type;

    Ship _ship;
    TerrainGenerator _terrainGenerator;

    public int _mode = -1;
    /// <summary>
    /// Scratch result shared by FindBlock and CreateConveyor.
    /// </summary>
    GameObject obj;

    void Update()
    {
        if(_mode == 0)
        {
            for(int i = 0; i < _wheels.Count; i++)
            {
                // Sets the spin every frame; a negative angular velocity turns clockwise in Unity
                // 2D.
                _wheels[i].angularVelocity = -300;
            }
        }
    }

    public void Settings()
    {
        // Clears the previous job first so a rebuilt layout starts with no tank and no mode.
        Reset();

        switch(transform.parent.name)
        {
            case "Ship":

                _ship = transform.parent.GetComponent<Ship>();
                _type = 1;

                break;
            case "Terrain":

                _terrainGenerator = transform.parent.GetComponent<TerrainGenerator>();
                _type = 2;

                break;
        }

        // FindBlock returns false in every case, so all four cells (below, right, above, left) are
        // checked and a later device overrides an earlier one's _mode.
        if(FindBlock(0, -1))
        {
            return;
        }
        else if(FindBlock(1, 0))
        {
            return;
        }
        else if(FindBlock(0, 1))
        {
            return;
        }
        else if(FindBlock(-1, 0))
        {
            return;
        }

        // Wheels are taken only on a ship and only when no neighbour gave a device.
        if(_ship && _mode == -1)
        {
            _wheels = _ship._wheelDetail;
            if(_wheels.Count > 0) { _mode = 0; }
        }
    }

    bool FindBlock(int _x, int _y)
    {
        switch(_type)
        {
            case 1:
                // Looks up the neighbour at the engine's rounded local cell plus the offset.
                obj = _ship.CheckBlock(Mathf.RoundToInt(transform.localPosition.x) + _x, Mathf.RoundToInt(transform.localPosition.y) + _y);
                break;
            case 2:
                obj = _terrainGenerator.CheckBlock(Mathf.RoundToInt(transform.localPosition.x) + _x, Mathf.RoundToInt(transform.localPosition.y) + _y);
                break;
        }

        if(obj)
        {
            switch(obj.name)
            {
                case "Tank":

                    _tank = obj.GetComponent<Tank>();

                    return false;

                case "Drill":

                    _drill = obj.GetComponent<Drill>();
                    _mode = 1;

                    return false;

                case "SawBlock":

                    _saw = obj.GetComponent<SawBlock>();
                    _mode = 2;

                    return false;

                case "Conveyor":

                    // The list is rebuilt from this conveyor outward along its row.
                    _conveyor.Clear();
                    _conveyor.Add(obj.GetComponent<Conveyor>());
                    CreateConveyor(obj.transform.localPosition);

                    _mode = 3;

                    return false;
            }
        }

        return false;
    }

    public void Activation(bool _active)
    {
        // Nothing starts or stops without a tank beside the engine.
        if(_tank)
        {
            if(_active)
            {
                // An empty tank disables itself, so an engine with a dry tank will not start.
                if(_tank.enabled)
                {
                    switch(_mode)
                    {
                        case 0:

                            for(int i = 0; i < _wheels.Count; i++)
                            {
                                _wheels[i].freezeRotation = false;
                            }
                            enabled = true;

                            break;
                        case 3:

                            foreach(Conveyor _conv in _conveyor) 
                            { _conv.Activation(true); }
                            
                            break;
                    }

                    // Every mode, wheels and conveyors included, runs the fuel-drawing coroutine.
                    StartCoroutine(Circles());
                }
            }
            else
            {
                switch(_mode)
                {
                    case 0:

                        for(int i = 0; i < _wheels.Count; i++)
                        {
                            _wheels[i].freezeRotation = true;
                        }
                        enabled = false;

                        break;
                    case 3:

                        foreach(Conveyor _conv in _conveyor) 
                        { _conv.Activation(false); }

                        break;
                }

                StopAllCoroutines();
            }
        }
    }

    IEnumerator Circles()
    {
        while(true)
        {
            switch(_mode)
            {
                case 1: _drill.Activation(); break;
                case 2: _saw.Activation(); break;
            }

            // Each tick costs fuel; once empty, the same shutdown as Activation(false) runs.
            if(_tank.KeepFuel() == false)
            {
                switch(_mode)
                {
                    case 0:

                        for(int i = 0; i < _wheels.Count; i++)
                        {
                            _wheels[i].freezeRotation = true;
                        }
                        enabled = false;

                        break;
                    case 3:

                        foreach(Conveyor _conv in _conveyor) 
                        { _conv.Activation(false); }

                        break;
                }

                StopAllCoroutines();
            }

            yield return new WaitForSeconds(_speed);
        }
    }

    /// <summary>
    /// Gathers the unbroken row of conveyors through this cell, walking right one cell at a time
    /// until a cell holds no conveyor, then left the same way. With conveyors at x 4, 5, 6 and 8,
    /// starting from 5 adds 6 then 4; 8 is not reached across the gap at 7.
    /// </summary>
    void CreateConveyor(Vector2 _vec)
    {
        switch(_type)
        {
            case 1:

                int _x = 1;
                while(true)
                {
                    obj = _ship.CheckBlock(Mathf.RoundToInt(_vec.x + _x), Mathf.RoundToInt(_vec.y));
                    if(obj != null && obj.name == "Conveyor")
                    {
                        _conveyor.Add(obj.GetComponent<Conveyor>());
                        // Each conveyor found is told which engine drives it.
                        obj.GetComponent<Conveyor>()._engine = this;

                        _x++;
                    }
                    else { break; }
                }

                break;
            case 2:

                int _xx = 1;
                while(true)
                {
                    obj = _terrainGenerator.CheckBlock(Mathf.RoundToInt(_vec.x + _xx), Mathf.RoundToInt(_vec.y));
                    if(obj != null && obj.name == "Conveyor")
                    {
                        _conveyor.Add(obj.GetComponent<Conveyor>());
                        obj.GetComponent<Conveyor>()._engine = this;

                        _xx++;
                    }
                    else { break; }
                }

                break;
        }

        switch(_type)
        {
            case 1:

                int _x = 1;
                while(true)
                {
                    obj = _ship.CheckBlock(Mathf.RoundToInt(_vec.x - _x), Mathf.RoundToInt(_vec.y));
                    if(obj != null && obj.name == "Conveyor")
                    {
                        _conveyor.Add(obj.GetComponent<Conveyor>());
                        obj.GetComponent<Conveyor>()._engine = this;

                        _x++;
                    }
                    else { break; }
                }

                break;
            case 2:

                int _xx = 1;
                while(true)
                {
                    obj = _terrainGenerator.CheckBlock(Mathf.RoundToInt(_vec.x - _xx), Mathf.RoundToInt(_vec.y));
                    if(obj != null && obj.name == "Conveyor")
                    {
                        _conveyor.Add(obj.GetComponent<Conveyor>());
                        obj.GetComponent<Conveyor>()._engine = this;

                        _xx++;
                    }
                    else { break; }
                }

                break;
        }
    }

    public void Reset()
    {
        _tank = null;
        // Conveyors are switched off only if they were this engine's job.
        if(_mode == 3) { foreach(Conveyor _conv in _conveyor) { _conv.Activation(false); } }
        _mode = -1;

        enabled = false;
        StopAllCoroutines();
    }
}
