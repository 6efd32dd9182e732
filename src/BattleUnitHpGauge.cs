/*
 * Animates a unit's HP gauge bar. CreateObject instantiates the prefab under a parent and calls
 * Init to find the bar child, setHpNow sets the bar at once, and setHpTarget starts a per-frame
 * easing in Update. hp_now carries the shown value between calls, so without a setHpNow first the
 * easing starts from 0.
 */
using UnityEngine;

public class BattleUnitHpGauge : MonoBehaviour
{
    private GameObject hp_gauge;
    private bool hendouFlag;
    private float hp_now, hp_target;
    private float HENDOU_SPEED = 0.5f;

    // Use this for initialization
    void Start()
    {
    }
    
    // Update is called once per frame
    void Update()
    {
        //*************************************

        if (this.hendouFlag)
        {
            // Moves HENDOU_SPEED of the remaining gap each frame; from 1.0 to 0.5 at 0.5 it shows
            // 0.75, then 0.625, then 0.5625, which is within 0.1 and snaps to 0.5.
            this.hp_now = Mathf.Lerp(this.hp_now, this.hp_target, HENDOU_SPEED);

            if (Mathf.Abs(this.hp_now - this.hp_target) < 0.1)
            {
                this.hp_now = this.hp_target;
                this.hendouFlag = false;
            }
            Util.set_scale(this.hp_gauge, this.hp_now, 1f);
        }

        //*************************************
    }

    public void Init()
    {
        // Caches the child, so repeated Init calls only reset the flag.
        if (this.hp_gauge == null)
        {
            this.hp_gauge = this.transform.FindChild("battle_gauge_1").gameObject;
        }

        this.hendouFlag = false;
    }


    //*************************************
    // マップ上に生成するメソッド
    public static BattleUnitHpGauge CreateObject(GameObject _parent, float _x, float _y)
    {
        GameObject prefab = (GameObject)Instantiate(Resources.Load("Prefabs/MapUI/hp_gauge"),
            new Vector3(_x, _y, -1f),
            _parent.transform.localRotation);

        Vector3 pos = prefab.transform.localPosition;
        Quaternion quaternion = prefab.transform.localRotation;
        Vector3 scale = prefab.transform.localScale;
        // Reparenting keeps the world position, so the captured values are written back as local
        // ones, making (_x, _y, -1) relative to _parent.
        prefab.transform.parent = _parent.transform;
        prefab.transform.localPosition = pos;
        prefab.transform.localRotation = quaternion;
        prefab.transform.localScale = scale;

        BattleUnitHpGauge component = (BattleUnitHpGauge)prefab.GetComponent("BattleUnitHpGauge");
        component.Init();
        return component;
    }
    //*************************************


    public void setHpNow(float _hpPar)
    {
        // Jumps without easing and leaves hendouFlag as it is, so a running animation continues
        // from this value.
        Util.set_scale(this.hp_gauge, _hpPar, 1f);
        this.hp_now = _hpPar;
    }
    public void setHpTarget(float _hpPar)
    {
        this.hendouFlag = true;
        this.hp_target = _hpPar;
    }
    public bool getHendouFlag()
    {
        return this.hendouFlag;
    }


    /// <summary>
    /// Lerp clamps its factor to 0..1: 1 reaches the target in one frame, while 0 never moves the
    /// bar, so an animation started more than 0.1 away never ends.
    /// </summary>
    public void setHendouSpeed(float _hendouSpeed)
    {
        this.HENDOU_SPEED = _hendouSpeed;
    }
}
