using UnityEngine;

/// <summary>
/// Scrolls the about-us text up on unscaled time while the about-us panel is shown, so it also
/// scrolls while gameplay is paused.
/// </summary>
public class AboutUsHandler : MonoBehaviour {
    public static AboutUsHandler Instance;
    public Transform Content;
    public float speed = 40f;
    Vector3 startPosition;
    bool isMoving;

    void Awake()
    {
        Instance = this;
    }
    void Update()
    {
        if (!isMoving)
            return;
        Content.localPosition += Vector3.up * speed * Time.unscaledDeltaTime;
    }
    public void StartMove()
    {
        if (isMoving)
            return;
        startPosition = Content.localPosition;
        isMoving = true;
    }
    /// <summary>
    /// Stops scrolling and puts the text back where StartMove found it.
    /// </summary>
    public void StopMove()
    {
        if (!isMoving)
            return;
        isMoving = false;
        Content.localPosition = startPosition;
    }
}
