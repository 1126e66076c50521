/*
 * Turns a held pointer press on a UI object into a UniRx stream that fires once the press has
 * lasted a given number of seconds. Pointer down and up are pushed into two subjects, which are
 * created only when OnButtonLongDownAsObservable is first called. Events that arrive before that
 * call are dropped. When the object is destroyed, both subjects complete.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UniRx;
using UniRx.Triggers;

namespace Brasatia.Common
{
    public class ObservableButtonLongDownTrigger : ObservableTriggerBase
            , IPointerDownHandler
            , IPointerUpHandler
    {
        private Subject<Unit> onPointerDownSubject;
        private Subject<Unit> onPointerUpSubject;

        public ObservableButtonLongDownTrigger()
        {

        }

        /// <summary>
        /// Each pointer down starts a timer, and pointer up ends the sequence. RepeatUntilDestroy
        /// then resubscribes, so the next press is watched again until the GameObject is destroyed.
        /// Publish and RefCount let all subscribers share one subscription. With the default 1.5
        /// seconds, a press released at 1.0 emits nothing, while a press held past 1.5 emits the
        /// timer's 0L.
        /// </summary>
        public IObservable<long> OnButtonLongDownAsObservable(double timespan = 1.5)
        {
            if (onPointerDownSubject == null)
            {
                onPointerDownSubject = new Subject<Unit>();
            }
            if (onPointerUpSubject == null)
            {
                onPointerUpSubject = new Subject<Unit>();
            }

            return onPointerDownSubject
                .SelectMany(_ => Observable.Timer(TimeSpan.FromSeconds(timespan)))
                .TakeUntil(onPointerUpSubject)
                .RepeatUntilDestroy(gameObject)
                .Publish()
                .RefCount();
        }

        protected override void RaiseOnCompletedOnDestroy()
        {
            if (onPointerDownSubject != null)
            {
                onPointerDownSubject.OnCompleted();
            }
            if (onPointerUpSubject != null)
            {
                onPointerUpSubject.OnCompleted();
            }
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            if (onPointerDownSubject != null)
            {
                onPointerDownSubject.OnNext(Unit.Default);
            }
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            if (onPointerUpSubject != null)
            {
                onPointerUpSubject.OnNext(Unit.Default);
            }
        }
    }
}
