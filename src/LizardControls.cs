/*
 * Moves a physics character from the A, D and W keys, flips it by negating its x scale, and feeds
 * an Animator. FixedUpdate runs movement, then jump, then the animator update. Because of that
 * order, the jumping flag reaches the animator in the same step before it is cleared. Each turn
 * also tells the head controller which way the character faces.
 */
using UnityEngine;

public class LizardControls : MonoBehaviour
{
    [SerializeField]
    private HeadController headController;
    [SerializeField]
    private float speed = 1.0f;
    [SerializeField]
    private float jumpForce = 10.0f;
    [SerializeField]
    private float gravityScale=1.0f;
    private bool facingRight;
    private bool isMovingHorz;
    private bool isJumping;

    private Rigidbody2D rb2D;
    private BoxCollider2D col;
    private Animator anim;
    /// <summary>
    /// Raycast masks for layers 8 and 9, with values 256 and 512.
    /// </summary>
    private int groundLayer = 1 << 8;
    private int wallLayer = 1 << 9;

    // Start is called before the first frame update
    void Start()
    {
        rb2D = GetComponent<Rigidbody2D>();
        rb2D.gravityScale = gravityScale;
        col = GetComponent<BoxCollider2D>();
        anim = GetComponent<Animator>();
    }

    //Fixed Update to ensure animation syncs with movement updates
    void FixedUpdate()
    {
        moveLizard();
        jumpLizard();
        updateAnimator();
       
    }

    void moveLizard()
    {
        isMovingHorz = false;
        if (Input.GetKey("a")) 
        {
            // Only the horizontal velocity is overwritten, so gravity and jumps carry on. When
            // both A and D are held, A wins.
            rb2D.velocity = new Vector2(-speed, rb2D.velocity.y);
            if (facingRight == true)
            {
                turnLeft();
            }

            isMovingHorz = true;

        }
          
        else if (Input.GetKey("d"))
        {
            rb2D.velocity = new Vector2(speed, rb2D.velocity.y);

            isMovingHorz = true;

            if (facingRight == false)
            {
                turnRight();
            }
        }
        else
        {
            rb2D.velocity = new Vector2(0, rb2D.velocity.y);
        }
  
    }

    void jumpLizard()
    {
        // GetKey is true on every step the key is down, so each step where the ground ray also
        // hits adds force again.
        if (Input.GetKey("w") && isOnGround())
        {
            rb2D.AddForce(transform.up * jumpForce);
            isJumping = true;
        }
     }


    private Vector2 facingDirection()
    {
        if (facingRight == true)
        {
            return Vector2.right;
        }
        else
        {
            return Vector2.left;
        }
    }

    private bool isOnGround()
    {
        // Casts 0.25 units down in local space from the position raised by the collider's y
        // offset, and hits only the ground layer.
        if (Physics2D.Raycast(new Vector2(transform.position.x,(transform.position.y + col.offset.y)), transform.TransformDirection(Vector2.down), 0.25f, groundLayer)){
            return true;
        } return false;
    }

    void turnLeft()
    {
        // Turns happen only when the facing changes, so negating the x scale alternates its sign.
        transform.localScale = new Vector2(transform.localScale.x * -1, transform.localScale.y);
        headController.changeDirection(false);
        facingRight = false;
    }
    void turnRight()
    {
        transform.localScale = new Vector2(transform.localScale.x * -1, transform.localScale.y);
        headController.changeDirection(true);
        facingRight = true;
    }

    void updateAnimator()
    {
        anim.SetFloat("airVelocity", rb2D.velocity.y);
        anim.SetBool("running", isMovingHorz && isOnGround());
        anim.SetBool("onGround", isOnGround());
        anim.SetBool("jumping", isJumping);
        // The flag lasts a single physics step.
        isJumping = false;

    }
   
}
