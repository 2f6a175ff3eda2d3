using UnityEngine;

/// <summary>
/// Plays the tank's shot animation: the first Animation on the tank or its model, if any.
/// </summary>
public class AnimationController : MonoBehaviour
{
    Animation _animation;

    /// <summary>
    /// Finds the Animation again, e.g. after the model was swapped.
    /// </summary>
    public void Init()
    {
        Animation[] animations = GetComponentsInChildren<Animation>();
        _animation = animations.Length > 0 ? animations[0] : null;
    }

    public void Stop()
    {
        if (_animation != null) _animation.Stop();
    }

    public void Shot(WrapMode mode)
    {
        if (_animation == null) Init();
        if (_animation == null) return;
        _animation.wrapMode = mode;
        _animation.Play();
    }
}
