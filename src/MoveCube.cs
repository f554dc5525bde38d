/*
 * Moves a block back and forth from its start position with DOTween, or spins it, and hands it to
 * physics on contact. Start records the position and runs the one motion method chosen by Type.
 * Each motion method builds one tween on its first call. That tween's OnComplete plays it
 * backwards, and its onRewind calls the same motion method again, so the block shuttles between
 * start and target until the tween is killed. A collision with anything not named "Platfrom", or
 * any trigger contact, makes the Rigidbody non-kinematic.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Chosen in the Inspector. MoveLeft, MoveRight, MoveLeftUp and MoveRightUp map each value to the
/// matching quadratic DOTween ease; MoveLeftRight ignores it and stays linear.
/// </summary>
public enum EaseType
{
    Linear,
    EaseIn,
    EaseOut,
    EaseInOut
}
public class MoveCube : MonoBehaviour
{
    /// <summary>
    /// Picks the motion Start begins; a value not listed in the switch leaves the block still.
    /// </summary>
    public RoataionTypeOne Type;
    public EaseType EaseType;
    //移动距离
    public float Speed = 1;
    /// <summary>
    /// Offset from the start position along x, and also along z for the diagonal moves. Each leg
    /// lasts Distance / Speed seconds: Distance 3 and Speed 1.5 take 2 seconds each way.
    /// </summary>
    public float Distance = 1;
    private bool isTriger = false;
    // Use this for initialization
    void Start()
    {
        // Captured before any tween is built, so every target is measured from where the block was
        // placed.
        oriPoint = transform.position;

        switch (Type)
        {
            case RoataionTypeOne.MoveLeft:
                MoveLeft();
                break;
            case RoataionTypeOne.MoveRight:
                MoveRight();
                break;
            case RoataionTypeOne.MoveLeftRight:
                MoveLeftRight();
                break;
            case RoataionTypeOne.MoveLeftUp:
                MoveLeftUp();
                break;
            case RoataionTypeOne.MoveRightUp:
                MoveRightUp();
                break;
            case RoataionTypeOne.Rotate:
                Rotate();
                break;
            default:
                break;
        }
    }
    private Vector3 oriPoint;
    /// <summary>
    /// The tween reused for every leg; null until a motion method runs, and it stays null for
    /// Rotate blocks.
    /// </summary>
    private Tweener mTweener;
    /// <summary>
    /// oriMethod is what onRewind calls back. isRewind tells MoveLeftRight which side its next leg
    /// goes to.
    /// </summary>
    private TweenCallback oriMethod; private bool isRewind = false;//是否被反转了
    void MoveLeft()
    {
        oriMethod = MoveLeft;
        // The first call builds the tween. Later calls come from onRewind, with the block back at
        // the start, and only replay the same tween forward.
        if (mTweener == null)
        {
            mTweener = transform.DOMove(new Vector3(oriPoint.x - Distance, oriPoint.y, oriPoint.z), Distance / Speed, false)
               .OnComplete(moveBack);
        }
        else
        {
            mTweener.PlayForward();
        }

        // The default case keeps whatever ease the tween already has.
        switch (EaseType)
        {
            case EaseType.Linear:
                mTweener.SetEase(Ease.Linear);
                break;
            case EaseType.EaseIn:
                mTweener.SetEase(Ease.InQuad);
                break;
            case EaseType.EaseOut:
                mTweener.SetEase(Ease.OutQuad);
                break;
            case EaseType.EaseInOut:
                mTweener.SetEase(Ease.InOutQuad);
                break;
            default:
                break;
        }

        // Closes the loop: OnComplete plays backwards, and reaching the start again calls
        // oriMethod, which plays forward.
        mTweener.onRewind = oriMethod;
        // Keeps the tween alive after it completes, so PlayBackwards and PlayForward still have a
        // tween to act on.
        mTweener.SetAutoKill(false);
    }

    /// <summary>
    /// Same loop as MoveLeft, mirrored to +x.
    /// </summary>
    void MoveRight()
    {
        oriMethod = MoveRight;
        if (mTweener == null)
        {
            mTweener = transform.DOMove(new Vector3(oriPoint.x + Distance, oriPoint.y, oriPoint.z), Distance / Speed, false)
             .OnComplete(moveBack);
        }
        else
        {
            mTweener.PlayForward();
        }

        switch (EaseType)
        {
            case EaseType.Linear:
                mTweener.SetEase(Ease.Linear);
                break;
            case EaseType.EaseIn:
                mTweener.SetEase(Ease.InQuad);
                break;
            case EaseType.EaseOut:
                mTweener.SetEase(Ease.OutQuad);
                break;
            case EaseType.EaseInOut:
                mTweener.SetEase(Ease.InOutQuad);
                break;
            default:
                break;
        }

        mTweener.onRewind = oriMethod;

        mTweener.SetAutoKill(false);
    }

    /// <summary>
    /// Swings through the start to both sides: left, back, right, back, and so on. A tween has a
    /// single target, so every rewind kills the old tween and builds a new one.
    /// </summary>
    void MoveLeftRight()
    {
        oriMethod = MoveLeftRight;
        if (mTweener == null)
        {
            mTweener = transform.DOMove(new Vector3(oriPoint.x - Distance, oriPoint.y, oriPoint.z), Distance / Speed, false)
               .OnComplete(moveBack);

        }
        else
        {
            // Kill(false) drops the old tween without jumping it to its end. The block sits at the
            // start after the rewind, and the new tween starts from there.
            mTweener.Kill(false);
            // The first rebuild (isRewind false) goes right and sets the flag; the next goes left
            // and clears it.
            if (!isRewind)
            {
                isRewind = true;
                mTweener = transform.DOMove(new Vector3(oriPoint.x + Distance, oriPoint.y, oriPoint.z), Distance / Speed, false)
                 .OnComplete(moveBack);

            }
            else
            {
                isRewind = false;
                mTweener = transform.DOMove(new Vector3(oriPoint.x - Distance, oriPoint.y, oriPoint.z), Distance / Speed, false)
                 .OnComplete(moveBack);
            }
        }

        mTweener.SetEase(Ease.Linear);

        mTweener.onRewind = oriMethod;

        mTweener.SetAutoKill(false);
    }

    /// <summary>
    /// Diagonal move: -Distance in x and +Distance in z together, over the same Distance / Speed
    /// duration.
    /// </summary>
    void MoveLeftUp()
    {
        oriMethod = MoveLeftUp;
        if (mTweener == null)
        {
            mTweener = transform.DOMove(new Vector3(oriPoint.x - Distance, oriPoint.y, oriPoint.z + Distance), Distance / Speed, false)
                .OnComplete(moveBack);
        }
        else
        {
            mTweener.PlayForward();

        }

        switch (EaseType)
        {
            case EaseType.Linear:
                mTweener.SetEase(Ease.Linear);
                break;
            case EaseType.EaseIn:
                mTweener.SetEase(Ease.InQuad);
                break;
            case EaseType.EaseOut:
                mTweener.SetEase(Ease.OutQuad);
                break;
            case EaseType.EaseInOut:
                mTweener.SetEase(Ease.InOutQuad);
                break;
            default:
                break;
        }

        mTweener.onRewind = oriMethod;

        mTweener.SetAutoKill(false);
    }

    void MoveRightUp()
    {
        // onRewind therefore calls MoveLeftUp. Because mTweener already exists, that call only
        // replays this same tween forward.
        oriMethod = MoveLeftUp;
        if (mTweener == null)
        {
            mTweener = transform.DOMove(new Vector3(oriPoint.x + Distance, oriPoint.y, oriPoint.z + Distance), Distance / Speed, false)
                .OnComplete(moveBack);
        }
        else
        {
            mTweener.PlayForward();

        }

        switch (EaseType)
        {
            case EaseType.Linear:
                mTweener.SetEase(Ease.Linear);
                break;
            case EaseType.EaseIn:
                mTweener.SetEase(Ease.InQuad);
                break;
            case EaseType.EaseOut:
                mTweener.SetEase(Ease.OutQuad);
                break;
            case EaseType.EaseInOut:
                mTweener.SetEase(Ease.InOutQuad);
                break;
            default:
                break;
        }

        mTweener.onRewind = oriMethod;

        mTweener.SetAutoKill(false);
    }
    bool isRotate;
    /// <summary>
    /// Makes no tween; Update does the spinning.
    /// </summary>
    void Rotate()
    {

        isRotate = true;
    }

    private int rotation = 0;
    /// <summary>
    /// OnComplete handler: sends the block back toward the start, where onRewind begins the next
    /// leg.
    /// </summary>
    void moveBack()
    {
        mTweener.PlayBackwards();
    }

    /// <summary>
    /// Contact with anything but "Platfrom" stops the motion, and the block is left to physics.
    /// </summary>
    void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.name != "Platfrom")
        {
            // mTweener is null for Rotate blocks, which have no tween to stop.
            mTweener?.Kill(false);

            gameObject.GetComponent<Rigidbody>().isKinematic = false;

        }

    }
    private void OnTriggerEnter(Collider other)
    {
        Debug.Log(other.name);
        // Unlike OnCollisionEnter, this reacts to every trigger and leaves the tween running.
        gameObject.GetComponent<Rigidbody>().isKinematic = false;

    }


    // Update is called once per frame
    void Update()
    {
        if (isRotate)
        {
            // Turns Speed degrees about y each frame, so the spin rate follows the frame rate:
            // Speed 1 at 60 fps gives 60 degrees a second.
            transform.Rotate(new Vector3(0, Speed, 0));
        }

    }


}
