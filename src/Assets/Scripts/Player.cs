/*
 * Drives the player each frame from held keys: left (arrow or A) and right (arrow or D) set a
 * direction of -1, 0 or 1, Space sets jumpSpeed as vertical speed only while that speed is under
 * 0.01 in size, and the Rigidbody2D's velocity takes both. The sprite list is jump while vertical
 * speed is 0.01 or more, else move while walking, else idle, and a change of list restarts it at
 * frame 0; facing flips only while moving.
 */
using System.Collections.Generic;
using UnityEngine;

public class Player : MonoBehaviour
{
    public List<Sprite> idleFrames = new List<Sprite>();
    public List<Sprite> moveFrames = new List<Sprite>();
    public List<Sprite> jumpFrames = new List<Sprite>();
    public float moveSpeed = 5f;
    public float jumpSpeed = 5f;
    public float framesPerSecond = 10f;

    private Rigidbody2D body;
    private SpriteRenderer spriteRenderer;
    private List<Sprite> playing;
    private int frame = 0;
    private float frameTime = 0f;

    private void Awake()
    {
        body = GetComponent<Rigidbody2D>();
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    private void Update()
    {
        float move = 0f;
        if (Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.A))
            move -= 1f;
        if (Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.D))
            move += 1f;
        float verticalSpeed = body.velocity.y;
        if (Input.GetKeyDown(KeyCode.Space) && Mathf.Abs(verticalSpeed) < 0.01f)
            verticalSpeed = jumpSpeed;
        body.velocity = new Vector2(move * moveSpeed, verticalSpeed);
        if (move != 0f)
            spriteRenderer.flipX = move < 0f;

        List<Sprite> frames = Mathf.Abs(verticalSpeed) >= 0.01f ? jumpFrames : move != 0f ? moveFrames : idleFrames;
        if (frames != playing)
        {
            playing = frames;
            frame = 0;
            frameTime = 0f;
        }
        spriteRenderer.sprite = playing[frame % playing.Count];
        frameTime += Time.deltaTime;
        if (frameTime >= 1f / framesPerSecond)
        {
            frameTime -= 1f / framesPerSecond;
            frame++;
        }
    }
}
