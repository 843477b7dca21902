/*
 * Draws one arm, or the centre, of a player bomb's blast. A Center box drops a single pooled
 * effect at its own spot. The four direction boxes grow cell by cell from Start: each step
 * stretches their scale along the arm, moves their centre outward by half a cell, and drops a
 * pooled effect at the new tip. Growth stops at the reach taken from UserInfo or at the first
 * trigger contact, and Awake picks the effect name before Start uses it.
 */
using UnityEngine;
using System.Collections;

public class DirectBox : MonoBehaviour
{

    public enum BoxType { Center, Left, Right, Up, Down };

    public BoxType type;
    /// <summary>
    /// Seconds between growth steps; the loop waits this long after every step, the last one
    /// included.
    /// </summary>
    public float TimeSpeed = 0.1f;

    /// <summary>
    /// Width and height of one cell in local units; positions are whole or half multiples of it.
    /// </summary>
    public const float xSize = 0.72f;
    public const float ySize = 0.72f;

    private int BombLength = 5;
    private int _length = 1;
    private bool _increase = true;
    private bool isFinshBox = false;
    private string _Name = "BombEffect_Fire";

    // Use this for initialization
    void Awake()
    {
        // An arm covers at most UserInfo.update_Bomb cells; with 0 or less, the loop in Start
        // still applies one step before clamping.
        BombLength = UserInfo.update_Bomb;

        _length = 1;
        isFinshBox = false;

        // Up to a reach of 4 the effect follows UtilsGame.SEASON (XUAN_HE, THU or DONG); other
        // SEASON values keep the fire effect. Above a reach of 4 lightning is always used.
        if (UserInfo.update_Bomb <= 4)
        {
            if (UtilsGame.SEASON == UtilsGame.XUAN_HE)
            {
                _Name = "BombEffect_Fire";
            }
            else if (UtilsGame.SEASON == UtilsGame.THU)
            {
                _Name = "BombEffect_lighning";
            }
            else if (UtilsGame.SEASON == UtilsGame.DONG)
            {
                _Name = "BombEffect_water";
            }
        }
        else
        {
            _Name = "BombEffect_lighning";
        }
    }

    IEnumerator Start()
    {
        _length = 1;
        // Center boxes do not grow: they place one effect and Start ends.
        if (type == BoxType.Center)
        {
            SetScale();
        }
        else
        {
            // With BombLength 5, scales 1 to 5 are applied with one effect per step, then _length
            // reaches 6 and is clamped back to 5.
            while (_increase)
            {
                SetScale();
                _length++;
                if (_length > BombLength)
                {
                    _length = BombLength;
                    _increase = false;
                }

                yield return new WaitForSeconds(TimeSpeed);
            }
        }
    }

    void SetScale()
    {
        switch (type)
        {
            case BoxType.Center:
                {
                    GameObject boxEffectBomb = ObjectPool.Instance.GetObjectForType(_Name, true);
                    boxEffectBomb.transform.parent = this.transform.parent;
                    boxEffectBomb.transform.localPosition = this.transform.localPosition;
                    break;
                }

            case BoxType.Left:
                {
                    this.transform.localScale = new Vector2(_length, this.transform.localScale.y);
                    // Example: _length 3 gives scale 3, a centre at 0.72 * -2 = -1.44, and the new
                    // effect at -2.16, the third cell to the left.
                    this.transform.localPosition = new Vector2(xSize * -((_length + 1) / 2f), this.transform.localPosition.y);

                    GameObject obj = ObjectPool.Instance.GetObjectForType(_Name, true);

                    obj.transform.parent = this.transform.parent;
                    obj.transform.localPosition = new Vector2(xSize * -_length, this.transform.localPosition.y);
                    break;
                }

            case BoxType.Right:
                {
                    this.transform.localScale = new Vector2(_length, this.transform.localScale.y);
                    this.transform.localPosition = new Vector2(xSize * ((_length + 1) / 2f), this.transform.localPosition.y);

                    GameObject obj = ObjectPool.Instance.GetObjectForType(_Name, true);

                    obj.transform.parent = this.transform.parent;
                    obj.transform.localPosition = new Vector2(xSize * _length, this.transform.localPosition.y);
                    break;
                }

            case BoxType.Up:
                {
                    this.transform.localScale = new Vector2(this.transform.localScale.x, _length);
                    this.transform.localPosition = new Vector2(this.transform.localPosition.x, ySize * ((_length + 1) / 2f));

                    GameObject obj = ObjectPool.Instance.GetObjectForType(_Name, true);
                    obj.transform.parent = this.transform.parent;
                    obj.transform.localPosition = new Vector2(this.transform.localPosition.x, ySize * _length);
                    break;
                }

            case BoxType.Down:
                {
                    this.transform.localScale = new Vector2(this.transform.localScale.x, _length);
                    this.transform.localPosition = new Vector2(this.transform.localPosition.x, -ySize * ((_length + 1) / 2f));

                    GameObject obj = ObjectPool.Instance.GetObjectForType(_Name, true);
                    obj.transform.parent = this.transform.parent;
                    obj.transform.localPosition = new Vector2(this.transform.localPosition.x, -ySize * _length);
                    break;
                }
        }
    }
    void OnTriggerEnter2D(Collider2D c)
    {
        // A contact of any tag ends growth after the current wait; the arm keeps its size and no
        // more effects are placed.
        _increase = false;
    }
}
