/*
 * Points a Spine skeleton's head bone at the mouse and drives its jaw bone from the left mouse
 * button, handing pickup and drop to a JawTrigger. Each frame, Update aims the head and then
 * handles the jaw. Another script sets the facing flag through changeDirection, and that flag
 * changes how the angle is mapped. A click while carrying tries a drop, and a click while empty
 * tries a pickup.
 */
using Spine.Unity;
using Spine;
using UnityEngine;

public class HeadController : MonoBehaviour
{
    [SerializeField]
    private float JawSpeed=1.0f;
    [SerializeField]
    private float maxHeadAngle = 90f;
    [SerializeField]
    private float minHeadAngle = 90f;
    [SerializeField]
    private float JawAngle = 30f;
    [SerializeField]
    private JawTrigger jawTrigger;

    private bool facingRight;

    [SerializeField]
    private AudioSource audioSource;

    private SkeletonAnimation skeletonAnimation;
    private Bone Head;
    private Bone Jaw;

    private bool hasItem = false;
    public Spine.AnimationState spineAnimationState;
    public Skeleton skeleton;

    private PolygonCollider2D pickupCol;
    void Start()
    {
        skeletonAnimation = GetComponent<SkeletonAnimation>();
        spineAnimationState = skeletonAnimation.AnimationState;
        skeleton = skeletonAnimation.Skeleton;
        Head = skeleton.FindBone("bone");
        Jaw = skeleton.FindBone("bone2");
        pickupCol = GetComponent<PolygonCollider2D>();
        pickupCol.enabled = false;
        JawSpeed = -JawSpeed;
    }

    // Update is called once per frame
    void Update()
    {
        FollowMouse();
        ControlJaw();
    }

    private void FollowMouse()
    {
        Vector2 headPos = new Vector2(Head.WorldX,Head.WorldY);
        // ScreenToWorldPoint returns a Vector3, and the assignment drops its z.
        Vector2 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        // Both points are treated as vectors from the world origin, so the result is the signed
        // angle between them in degrees, from -180 to 180.
        float Angle = Vector2.SignedAngle(mousePos, headPos);

        if (facingRight==true)
        {
            // For example, an Angle of 30 gives -90 when facing right and -30 when facing left.
            Head.Rotation = Angle - 120f;
        }
        else { Head.Rotation = -1 * Angle; }

        // Recomputes the world transforms so the new head rotation is reflected in the bone world
        // positions read on the next frame.
        skeleton.UpdateWorldTransform();

    }

    private void ControlJaw()
    {
        if (hasItem)
        {
            if (Input.GetMouseButtonDown(0))
            {
                // dropItem returns true when it releases something, so hasItem clears only on an
                // actual drop.
                hasItem = !jawTrigger.dropItem();
            }
                
        }
        else
        {
            if (Input.GetMouseButtonDown(0))
            {
                hasItem = jawTrigger.pickupItem();
                if (hasItem)
                {
                    // The jaw stays at JawAngle while carrying, because the branch that closes it
                    // only runs when nothing is held.
                    Jaw.Rotation = JawAngle;
                    audioSource.Play();
                }

            }
            if (Input.GetMouseButton(0))
            {

                if (!hasItem)
                {
                    Jaw.Rotation = JawAngle;
                }
            }
            else
            {
                // The jaw opens only while the button is held and closes once the button is up
                // with nothing carried.
                Jaw.Rotation = 0;
            }
        }

    }

    public void changeDirection(bool isRight)
    {
        facingRight = isRight;
    }
}
