using SimpleJSON;
using UnityEngine;

/// <summary>
/// Receives what one server request gives back to its caller: a downloaded picture, a failure,
/// or a sale purchase answer. Each hook does nothing unless a subclass overrides it.
/// </summary>
public abstract class HttpRequestCallback
{
    public virtual void ImageDownloaded(Sprite sp)
    {
    }

    public virtual void Failed()
    {
    }

    public virtual void PurchaseResponce(JSONNode json)
    {
    }
}
