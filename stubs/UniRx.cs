// Stand-in for UniRx: hands on to System.Reactive for Select, DistinctUntilChanged, Subscribe and
// subjects, and writes what Rx lacks (frame-driven observables, ThrottleFirst on engine time,
// reactive properties, AddTo).
using System;
using System.Collections.Generic;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using UnityEngine;
using UnityEngine.UI;

namespace UniRx {
    public interface IReactiveProperty<T> : IObservable<T> {
        T Value { get; }
    }

    public class ReactiveProperty<T> : IReactiveProperty<T> {
        readonly Subject<T> changes = new Subject<T>();
        bool hasValue;
        public T Value { get; private set; }

        public ReactiveProperty(IObservable<T> source) {
            source.Subscribe(v => { Value = v; hasValue = true; changes.OnNext(v); });
        }

        public IDisposable Subscribe(IObserver<T> observer) {
            if (hasValue) observer.OnNext(Value);
            return changes.Subscribe(observer);
        }
    }

    public static class ObservableExtensions {
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext) {
            return System.ObservableExtensions.Subscribe(source, onNext);
        }
        public static IObservable<R> Select<T, R>(this IObservable<T> source, Func<T, R> selector) {
            return Observable.Select(source, selector);
        }
        public static IObservable<T> DistinctUntilChanged<T>(this IObservable<T> source) {
            return Observable.DistinctUntilChanged(source);
        }
        public static IReactiveProperty<T> ToReactiveProperty<T>(this IObservable<T> source) {
            return new ReactiveProperty<T>(source);
        }

        // Passes a value on, then drops the values that follow within the span of engine time.
        public static IObservable<T> ThrottleFirst<T>(this IObservable<T> source, TimeSpan span) {
            return Observable.Create<T>(observer => {
                double next = double.MinValue;
                return source.Subscribe(v => {
                    if (UnityEngine.Time.time < next) return;
                    next = UnityEngine.Time.time + span.TotalSeconds;
                    observer.OnNext(v);
                });
            });
        }

        public static IObservable<Unit> OnClickAsObservable(this Button button) {
            return Observable.Create<Unit>(observer => {
                button.onClick.AddListener(() => observer.OnNext(Unit.Default));
                return Disposable.Empty;
            });
        }

        // The value now, then each frame's value when it differs, whether or not the object is active;
        // ends when the object is destroyed.
        public static IObservable<R> ObserveEveryValueChanged<T, R>(this T target, Func<T, R> property) where T : Component {
            return Observable.Create<R>(observer => {
                R last = property(target);
                observer.OnNext(last);
                Action tick = null;
                tick = () => {
                    if (!target) { Engine.EveryFrame -= tick; observer.OnCompleted(); return; }
                    R now = property(target);
                    if (EqualityComparer<R>.Default.Equals(now, last)) return;
                    last = now;
                    observer.OnNext(now);
                };
                Engine.EveryFrame += tick;
                return Disposable.Create(() => Engine.EveryFrame -= tick);
            });
        }

        public static IDisposable AddTo(this IDisposable disposable, GameObject gameObject) {
            var trigger = gameObject.GetComponent<Triggers.ObservableTrigger>() ?? gameObject.AddComponent<Triggers.ObservableTrigger>();
            trigger.disposables.Add(disposable);
            return disposable;
        }
    }
}

namespace UniRx.Triggers {
    // Sits on a GameObject: sends each frame's Update and disposes what was added on destroy.
    public class ObservableTrigger : MonoBehaviour {
        internal readonly Subject<Unit> update = new Subject<Unit>();
        internal readonly CompositeDisposable disposables = new CompositeDisposable();
        void Update() { update.OnNext(Unit.Default); }
        void OnDestroy() { disposables.Dispose(); update.OnCompleted(); }
    }

    public static class ObservableTriggerExtensions {
        public static IObservable<Unit> UpdateAsObservable(this Component component) {
            var trigger = component.GetComponent<ObservableTrigger>() ?? component.gameObject.AddComponent<ObservableTrigger>();
            return trigger.update;
        }
    }
}
