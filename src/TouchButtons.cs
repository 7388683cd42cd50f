/*
 * Touch buttons that turn press events into calls: Held sends its call message to the target every
 * physics step while pressed and its release message when let go, Left and Right steer the Drive
 * every frame while pressed and start its centring coroutine on release, and SendWithInfo sends
 * its call with the mItem string on a click. Disabling a held button counts as letting it go.
 */
using UnityEngine;

[System.Serializable]
public class Held : MonoBehaviour
{
    public GameObject target;

    public string call;
    public string release;

    public bool go;

    public bool releaseCall;

    /// <summary>
    /// Release messages are on by default; with releaseCall cleared a normal release sends nothing,
    /// but disabling the button while it is held still sends the release message.
    /// </summary>
    public Held() => releaseCall = true;

    public virtual void OnPress(bool isPressed)
    {
        if (enabled)
        {
            go = isPressed;
            if (!isPressed && releaseCall) OnRelease();
        }
    }

    public virtual void OnRelease()
    {
        if (target == null) return;
        target.SendMessage(release, gameObject, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// The call repeats once per physics step for as long as the press lasts.
    /// </summary>
    public virtual void FixedUpdate() { if (go) Send(); }

    public virtual void Send()
    {
        if (target == null) return;
        target.SendMessage(call, gameObject, SendMessageOptions.DontRequireReceiver);
    }

    public virtual void OnDisable()
    {
        // Only a button still held is released here, so disabling an idle one sends nothing.
        if (!go) return;

        go = false;
        if (target == null) return;
        target.SendMessage(release, gameObject, SendMessageOptions.DontRequireReceiver);
    }
}

[System.Serializable]
public class Left : MonoBehaviour
{
    public bool go;
    public Drive drive;

    public virtual void OnPress(bool isPressed)
    {
        if (enabled)
        {
            go = isPressed;
            if (!isPressed) drive.StartCoroutine(drive.Center());
        }
    }

    public virtual void Update() { if (go) drive.Left(); }

    public virtual void OnDisable()
    {
        if (!go) return;

        go = false;
        drive.StartCoroutine(drive.Center());
    }
}

[System.Serializable]
public class Right : MonoBehaviour
{
    public bool go;
    public Drive drive;

    public virtual void OnPress(bool isPressed)
    {
        if (enabled)
        {
            go = isPressed;
            if (!isPressed) drive.StartCoroutine(drive.Center());
        }
    }

    public virtual void Update() { if (go) drive.Right(); }

    public virtual void OnDisable()
    {
        if (!go) return;

        go = false;
        drive.StartCoroutine(drive.Center());
    }
}

[System.Serializable]
public class SendWithInfo : MonoBehaviour
{
    public GameObject target;

    public string call;
    public string mItem;

    public virtual void OnClick()
    {
        if (target == null) return;
        target.SendMessage(call, mItem, SendMessageOptions.DontRequireReceiver);
    }
}
