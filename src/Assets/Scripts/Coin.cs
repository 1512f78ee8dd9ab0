/*
 * Animates a coin and lets it be collected once: it loops frames at framesPerSecond until the
 * first trigger contact from an object with a Player, which restarts it on collectFrames and
 * raises onCollect; after the last collect frame has shown, it destroys its own object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class Coin : MonoBehaviour
{
    public List<Sprite> frames = new List<Sprite>();
    public List<Sprite> collectFrames = new List<Sprite>();
    public UnityEvent onCollect = new UnityEvent();
    public float framesPerSecond = 10f;

    private SpriteRenderer spriteRenderer;
    private bool collected = false;
    private int frame = 0;
    private float frameTime = 0f;

    private void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    private void Update()
    {
        // Three collect frames take three updates to show; the fourth destroys.
        if (collected && frame >= collectFrames.Count)
        {
            Destroy(gameObject);
            return;
        }
        List<Sprite> playing = collected ? collectFrames : frames;
        spriteRenderer.sprite = playing[frame % playing.Count];
        frameTime += Time.deltaTime;
        if (frameTime >= 1f / framesPerSecond)
        {
            frameTime -= 1f / framesPerSecond;
            frame++;
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (collected || other.GetComponent<Player>() == null)
            return;
        collected = true;
        frame = 0;
        frameTime = 0f;
        onCollect.Invoke();
    }
}
