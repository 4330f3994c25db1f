/*
 * Watches an outside task through a status value polled by a coroutine. Start launches the
 * coroutine through CoroutineManager, and Complete or Cancel then moves the status off Running.
 * The coroutine runs the callback only after Complete, then clears its state so the watcher can be
 * started again. Complete and Cancel do nothing unless the watcher is running.
 */
using System.Collections;
using SELNOMEX.InitFirebase.Implementation;
using SELNOMEX.Utils;
using SELNOMEX.Utils.Extensions;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.Events;

namespace SELNOMEX.InitFirebase.API
{
    public class FirebaseTaskWatcher
    {
        [PublicAPI]
        public bool IsRunning => watchingCoroutine != null;
        
        private FirebaseTaskStatus status;
        private Coroutine watchingCoroutine;

        private event UnityAction OnComplete;
        
        [PublicAPI]
        public void Start()
        {
            if(IsRunning)
                return;
            
            watchingCoroutine = CoroutineManager.StartCoroutine(WatchTaskStatus());
        }

        [PublicAPI]
        public void Complete(UnityAction completeCallback)
        {
            if (IsRunning)
            {
                // This assignment replaces any earlier callback. The callback fires on a later
                // frame, when WaitUntil next checks, not inside this call.
                OnComplete = completeCallback;
                status = FirebaseTaskStatus.Completed;
            }
        }
        
        [PublicAPI]
        public void Cancel()
        {
            if (IsRunning)
            {
                status = FirebaseTaskStatus.Cancelled;
            }
        }
        
        private IEnumerator WatchTaskStatus()
        {
            status = FirebaseTaskStatus.Running;

            yield return new WaitUntil(() => status != FirebaseTaskStatus.Running);

            if (status == FirebaseTaskStatus.Completed)
            {
                OnComplete.Dispatch();
            }

            watchingCoroutine = null;
            status = FirebaseTaskStatus.Unknown;
        }
    }
}
