/*
 * Moves one tank each physics step from its player's input axes: horizontal input turns the
 * rigidbody, and the chassis follows it. Vertical input drives the tank along its local down
 * direction. When the chassis child reports a wall contact, movement locks until the player
 * presses away from the direction recorded at contact.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    [Header("Settings")]
    [SerializeField] private float rotationSpeed = 5f;
    [SerializeField] private float moveSpeed = 6f;

    [SerializeField] private GameObject chassie;
    [SerializeField] private GameObject cannon;
    private float verticalInput, horizontalInput;
    /// <summary>
    /// Direction of travel when the wall was hit: 1 forward, -1 backward, 0 while not blocked.
    /// </summary>
    private int blockForward;
    private bool isBlocked;

    private Rigidbody2D _rigidbody;
    private ChassieCollisionCheck chassieCollider;
    private Player player;

    void Start()
    {
        chassieCollider = chassie.GetComponent<ChassieCollisionCheck>();
        _rigidbody = transform.GetComponent<Rigidbody2D>();
        chassieCollider.CollisionEntered += HandleWallHit;
        player = transform.GetComponent<Player>();
    }

    void FixedUpdate()
    {
        GetControllerinput();

        if (!isBlocked)
        {
            // Positive horizontal input lowers the angle, turning clockwise; at rotationSpeed 5 a
            // full press turns 5 degrees per second.
            _rigidbody.rotation -= horizontalInput * rotationSpeed * Time.fixedDeltaTime;
            chassie.transform.rotation = transform.rotation;
            // Forward is the negative of transform.up; with moveSpeed 6 and full vertical input
            // the tank covers 6 units per second.
            _rigidbody.MovePosition(_rigidbody.position + -(Vector2)_rigidbody.transform.up * Time.fixedDeltaTime * verticalInput * moveSpeed);
        }
        else
        {
            //Logica voor blokkeren bewegen tegen muur
            if (isBlocked == true && blockForward == 1)
            {
                // Blocked while going forward: only negative input, backing away, releases the
                // lock, and normal driving resumes on the next step.
                if(verticalInput < 0)
                {
                    isBlocked = false;
                    blockForward = 0;
                }
                else
                {
                    verticalInput = 0;
                }
            } else if (isBlocked == true && blockForward == -1)
            {
                if (verticalInput > 0)
                {
                    isBlocked = false;
                    blockForward = 0;
                }
                else
                {
                    verticalInput = 0;
                }
            }
        }
    }

    private void GetControllerinput()
    {
        if (player.PlayerID == Player.PlayerType.Player1)
        {
            verticalInput = Input.GetAxis("P1_vertical");
            horizontalInput = Input.GetAxis("P1_horizontal");
        }
        else
        {
            verticalInput = Input.GetAxis("P2_vertical");
            horizontalInput = Input.GetAxis("P2_horizontal");
        }
    }

    //Turn off player input
    public void DisablePlayerMovement()
    {
        this.enabled = false;
    }

    public void EnablePlayerMovement()
    {
        this.enabled = true;
    }

    private void HandleWallHit()
    {
        Debug.Log("Wall hit");
        // Zero vertical input counts as backward, so a tank that is touched while standing still
        // is released only by forward input.
        if(verticalInput > 0)
        {
            blockForward = 1;
        }
        else
        {
            blockForward = -1;
        }
        isBlocked = true;
    }

    private void OnDestroy()
    {
        chassieCollider.CollisionEntered -= HandleWallHit;
    }
}
