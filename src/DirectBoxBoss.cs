/*
 * Sizes one arm of a boss bomb's blast and places its effects once the arm has stopped. Start
 * grows the arm cell by cell up to the level-based reach set in Awake, and a trigger contact can
 * stop it earlier; either path sets _increase to false and isFinshBox to true. Update watches for
 * that pair and calls ScaleDraw once, which lays one pooled "BombEffect_enemy" per cell reached,
 * or one at the centre for a Center box. Unlike DirectBox, no effects are placed while the arm
 * grows.
 */
using UnityEngine;
using System.Collections;

public class DirectBoxBoss : MonoBehaviour
{

    public enum BoxTypeEnemy { Center, Left, Right, Up, Down };

    public BoxTypeEnemy type;
    /// <summary>
    /// Seconds between growth steps, a tenth of DirectBox's default.
    /// </summary>
    public float TimeSpeed = 0.01f;

    public const float xSize = 0.72f;
    public const float ySize = 0.72f;

    /// <summary>
    /// Set in Awake from the level; the largest number of cells an arm covers.
    /// </summary>
    private int BombLength;

    private int _length = 1;
    private bool _increase = true;

    private bool isFinshBox;

    // Use this for initialization
    void Awake()
    {
        // Reach by UserInfo._Level: up to 14 gives 3 cells, 15 to 24 gives 4, and 25 or more gives
        // 5, so level 20 gives an arm of 4.
        int bombLength = 3;
        if (UserInfo._Level > 5 && UserInfo._Level < 15)
        {
            bombLength = 3;
        }
        else if ((UserInfo._Level >= 15) && (UserInfo._Level < 25))
        {
            bombLength = 4;
        }
        else if (UserInfo._Level >= 25)
        {
            bombLength = 5;
        }
        BombLength = bombLength;
        _length = 1;
    }

    IEnumerator Start()
    {
        // Grows by one cell every TimeSpeed seconds. Example: with BombLength 3, scales 1, 2, 3
        // are applied and _length ends at 4, one past the last cell, as when a contact stops it.
        while (_increase)
        {
            SetScale();
            _length++;
            if (_length > BombLength)
            {
                _length = BombLength + 1;
                _increase = false;
                isFinshBox = true;
            }

            // The wait follows every step, so the loop exits one TimeSpeed after the step that
            // ends growth.
            yield return new WaitForSeconds(TimeSpeed);
        }
    }

    void Update()
    {
        // Effects are placed from here rather than from the coroutine or the trigger, and clearing
        // isFinshBox afterwards makes ScaleDraw run once per stop.
        if (isFinshBox)
        {
            if (_increase == false)
            {
                ScaleDraw();
                isFinshBox = false;
            }
        }
    }
    /// <summary>
    /// The first trigger contact stops growth at the current length; later ones change nothing.
    /// </summary>
    void OnTriggerEnter2D(Collider2D c)
    {
        if (_increase)
        {
            // The coroutine sees this after its current wait and exits without applying another
            // step.
            _increase = false;
            isFinshBox = true;
        }
    }

    void SetScale()
    {
        switch (type)
        {
            case BoxTypeEnemy.Center:
                {
                    // A Center box is never scaled; ScaleDraw gives it a single effect.
                    break;
                }

            case BoxTypeEnemy.Left:
                {
                    this.transform.localScale = new Vector2(_length, this.transform.localScale.y);
                    // Example: _length 2 gives scale 2 and a centre x of 0.72 * -1.5 = -1.08; each
                    // step moves the centre out by half a cell, 0.36.
                    this.transform.localPosition = new Vector2(xSize * -((_length + 1) / 2f), this.transform.localPosition.y);
                    break;
                }

            case BoxTypeEnemy.Right:
                {
                    this.transform.localScale = new Vector2(_length, this.transform.localScale.y);
                    this.transform.localPosition = new Vector2(xSize * ((_length + 1) / 2f), this.transform.localPosition.y);
                    break;
                }

            case BoxTypeEnemy.Up:
                {
                    this.transform.localScale = new Vector2(this.transform.localScale.x, _length);
                    this.transform.localPosition = new Vector2(this.transform.localPosition.x, ySize * ((_length + 1) / 2f));
                    break;
                }

            case BoxTypeEnemy.Down:
                {
                    this.transform.localScale = new Vector2(this.transform.localScale.x, _length);
                    this.transform.localPosition = new Vector2(this.transform.localPosition.x, -ySize * ((_length + 1) / 2f));
                    break;
                }
        }
    }

    void ScaleDraw()
    {
        // Effects go at whole-cell offsets from the parent's origin along the arm's axis, keeping
        // this box's other coordinate, not at the box's scaled position.
        switch (type)
        {
            case BoxTypeEnemy.Center:
                {
                    GameObject boxEffectBomb = ObjectPool.Instance.GetObjectForType("BombEffect_enemy", true);
                    boxEffectBomb.transform.parent = this.transform.parent;
                    boxEffectBomb.transform.localPosition = this.transform.localPosition;
                    break;
                }

            case BoxTypeEnemy.Left:
                {
                    // Cells 1 through _length-1 get effects, so a full arm of 3 draws three effects
                    // at 0.72, 1.44 and 2.16 units.
                    for (int i = 1; i <= _length - 1; i++)
                    {
                        GameObject boxEffectBomb = ObjectPool.Instance.GetObjectForType("BombEffect_enemy", true);
                        boxEffectBomb.transform.parent = this.transform.parent;
                        boxEffectBomb.transform.localPosition = new Vector2(-xSize * i, this.transform.localPosition.y);
                    }
                    break;
                }
            case BoxTypeEnemy.Right:
                {
                    for (int i = 1; i <= _length - 1; i++)
                    {
                        GameObject boxEffectBomb = ObjectPool.Instance.GetObjectForType("BombEffect_enemy", true);
                        boxEffectBomb.transform.parent = this.transform.parent;
                        boxEffectBomb.transform.localPosition = new Vector2(xSize * i, this.transform.localPosition.y);
                    }

                    break;
                }
            case BoxTypeEnemy.Up:
                {
                    for (int i = 1; i <= _length - 1; i++)
                    {
                        GameObject boxEffectBomb = ObjectPool.Instance.GetObjectForType("BombEffect_enemy", true);
                        boxEffectBomb.transform.parent = this.transform.parent;
                        boxEffectBomb.transform.localPosition = new Vector2(this.transform.localPosition.x, ySize * i);
                    }

                    break;
                }
            case BoxTypeEnemy.Down:
                {
                    // Down mirrors Up with negative y, and all four arms draw the same count of
                    // effects for the same _length.
                    for (int i = 1; i <= _length - 1; i++)
                    {
                        GameObject boxEffectBomb = ObjectPool.Instance.GetObjectForType("BombEffect_enemy", true);
                        boxEffectBomb.transform.parent = this.transform.parent;
                        boxEffectBomb.transform.localPosition = new Vector2(this.transform.localPosition.x, -ySize * i);
                    }
                    break;
                }
        }
    }
}
