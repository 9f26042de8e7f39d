/*
 * A rope drawn as a line between two anchor points. Settings creates the LineRenderer. If an end
 * is named Trap, it arms that trap as a tripwire; otherwise it joins the two ends' bodies, or
 * their parents' bodies, with a distance joint. Each Update either destroys both anchor points and
 * the rope, or redraws the line. Settings must run before the first Update.
 */
using UnityEngine;

public class Rope : MonoBehaviour
{
   private LineRenderer _line;
   public DistanceJoint2D _dj;
   public float _currentDistance;
   private Trap _currentTrap;
   private int _mode; //0 - Normal, 1 - Trap
   public Transform _first;
   public Transform _second;
   private Transform _point1;
   private Transform _point2;
    private void Update() 
    {
        switch (_mode)
        {
            case 0:
                {
                      // In normal mode the rope goes when an end is destroyed or the joint is
                      // gone, such as after it breaks. If Settings found no bodies to join, _dj
                      // was never set, and the rope goes on its first frame.
                      if(_dj==null || _first==null ||_second==null)
                  {
                      if(_point1)
                      {
                          Destroy(_point1.gameObject);
                      }
                      if(_point2)
                      {
                          Destroy(_point2.gameObject);
                      }
                      Destroy(gameObject);
                      return;
                  }
                }
                break;
            case 1:
            {
                  if(_first==null ||_second==null)
                  {
                      if(_point1)
                      {
                          Destroy(_point1.gameObject);
                      }
                      if(_point2)
                      {
                          Destroy(_point2.gameObject);
                      }
                      if(_currentTrap)
                      {
                          // A vanishing end also fires the trap, if one was found.
                          _currentTrap.Activation();
                      }
                      Destroy(gameObject);
                      return;
                  }
                  // Tripwire check: with the points 2 apart when armed, the limit is 2.5.
                  // Stretching past it fires the trap and removes the rope.
                  if(Vector2.Distance(_point1.transform.position,_point2.transform.position)>_currentDistance)
                  {
                      if(_point1)
                      {
                          Destroy(_point1.gameObject);
                      }
                      if(_point2)
                      {
                          Destroy(_point2.gameObject);
                      }
                      _currentTrap.Activation();
                      Destroy(gameObject);
                      return;
                  }
            }
                break;
        }
      
      _line.SetPosition(0,_point1.position);
      _line.SetPosition(1,_point2.position);
      
    }

    public void Settings(Transform _fir,Transform _sec,Material _mat,Transform point1,Transform point2)
    {
        _first=_fir;
        _second=_sec;
        _point1=point1;
        _point2=point2;
        _line=gameObject.AddComponent<LineRenderer>();
        _line.startWidth=0.1f;
        _line.material=_mat;
        _line.startColor=new Color(0.35f,0.25f,0.2f);
          _line.endColor=new Color(0.35f,0.25f,0.2f);
        if(_fir.name=="Trap")
        {
            // The 0.5 margin over the starting gap is how far the tripwire may stretch before
            // firing. The trap is given the other end, and no joint is made in this mode.
            _currentDistance=Vector2.Distance(_point1.transform.position,_point2.transform.position)+0.5f;
            _currentTrap=_fir.GetComponent<Trap>();
            _currentTrap.Settings(_sec.gameObject);
            _mode=1;
            return;
        }
        if(_sec.name=="Trap")
        {
            _currentDistance=Vector2.Distance(_point1.transform.position,_point2.transform.position)+0.5f;
            _currentTrap=_sec.GetComponent<Trap>();
            _currentTrap.Settings(_fir.gameObject);
            _mode=1;
            return;
        } 

        // Ends without their own body use their parent's body; if neither has one (or an end has
        // no parent), no joint is made.
        if(_first.GetComponent<Rigidbody2D>() && _second.GetComponent<Rigidbody2D>())
        {
           CreateJoint(_first.gameObject,_second.gameObject);
        }
        else if(_first.GetComponent<Rigidbody2D>() && _second.GetComponent<Rigidbody2D>()==null &&_second.transform.parent &&_second.transform.parent.gameObject.GetComponent<Rigidbody2D>())
           {
                    CreateJoint(_first.gameObject,_second.transform.parent.gameObject);
           }
           else if(_first.GetComponent<Rigidbody2D>()==null && _second.GetComponent<Rigidbody2D>() &&_first.transform.parent &&_first.transform.parent.gameObject.GetComponent<Rigidbody2D>())
           {
                    CreateJoint(_first.transform.parent.gameObject,_second.gameObject);
           }
           else if(_first.GetComponent<Rigidbody2D>()==null && _second.GetComponent<Rigidbody2D>()==null && _second.transform.parent && _first.transform.parent && _second.transform.parent.gameObject.GetComponent<Rigidbody2D>() && _first.transform.parent.gameObject.GetComponent<Rigidbody2D>())
           {
                            CreateJoint(_first.transform.parent.gameObject,_second.transform.parent.gameObject);
           }

    }

      private void CreateJoint(GameObject _first,GameObject _second)
       {
                _dj=_first.AddComponent<DistanceJoint2D>();
                _dj.connectedBody=_second.GetComponent<Rigidbody2D>();
                // With max distance only, the ends may come closer but cannot pull farther apart.
                // A force over 600 breaks the joint, and Update then removes the rope.
                _dj.maxDistanceOnly=true;
                _dj.breakForce=600;
           _dj.enableCollision=true;
                    // The anchors are the rope points in each body's local space, so the joint
                    // pulls exactly where the rope is tied.
                    _dj.anchor=_first.transform.InverseTransformPoint(_point1.position);
                    _dj.connectedAnchor=_second.transform.InverseTransformPoint(_point2.position);      
       }
}
