// Replacement for the asynchronous-operation library UnityFx.Async, written from HttpRequest's calls:
// WebRequestResult<UnityWebRequest> sends the request on Start and raises Completed on the frame it ends.
using System;
using System.Collections;
using System.ComponentModel;
using StubSupport;
using UnityEngine.Networking;

namespace UnityFx.Async
{
    /// <summary>An operation that completes once; a Completed handler added after the end runs at once.</summary>
    public abstract class AsyncResult
    {
        private AsyncCompletedEventHandler completed;

        public bool IsCompleted { get; private set; }
        public Exception Exception { get; private set; }

        public event AsyncCompletedEventHandler Completed
        {
            add
            {
                if (IsCompleted)
                {
                    value(this, new AsyncCompletedEventArgs(Exception, false, null));
                }
                else
                {
                    completed += value;
                }
            }
            remove { completed -= value; }
        }

        protected void SetCompleted(Exception error)
        {
            if (IsCompleted)
            {
                return;
            }
            IsCompleted = true;
            Exception = error;
            AsyncCompletedEventHandler handlers = completed;
            completed = null;
            handlers?.Invoke(this, new AsyncCompletedEventArgs(error, false, null));
        }
    }
}

namespace UnityFx.Async.Helpers
{
    public class WebRequestResult<T> : AsyncResult where T : UnityWebRequest
    {
        public T WebRequest { get; private set; }

        public WebRequestResult(T request)
        {
            WebRequest = request;
        }

        /// <summary>Sends the request; Completed follows on the frame the engine reports it done.</summary>
        public void Start()
        {
            UnityEngine.AsyncOperation op = WebRequest.SendWebRequest();
            StubRunner.Instance.StartCoroutine(WaitFor(op));
        }

        private IEnumerator WaitFor(UnityEngine.AsyncOperation op)
        {
            yield return op;
            string error = WebRequest.error;
            SetCompleted(string.IsNullOrEmpty(error) ? null : new Exception(error));
        }
    }
}
