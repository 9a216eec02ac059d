// Stand-in for UniRx (not available here): ReactiveProperty pushes its current value to each new subscriber and every
// changed value after that; Subscribe takes an Action; TakeUntilDestroy ends a subscription when a component's
// GameObject is destroyed.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx
{
	public interface IReadOnlyReactiveProperty<T> : IObservable<T>
	{
		T Value { get; }
	}

	[Serializable]
	public class ReactiveProperty<T> : IReadOnlyReactiveProperty<T>
	{
		[SerializeField] T value;
		readonly List<IObserver<T>> observers = new List<IObserver<T>>();

		/// <summary>
		/// UniRx also offers a parameterless constructor, and this stub has none.
		/// </summary>
		public ReactiveProperty(T initialValue) { value = initialValue; }

		public T Value
		{
			get => value;
			set
			{
				if (EqualityComparer<T>.Default.Equals(this.value, value)) return;
				this.value = value;
				foreach (var o in observers.ToArray()) o.OnNext(value);
			}
		}

		public IDisposable Subscribe(IObserver<T> observer)
		{
			observers.Add(observer);
			observer.OnNext(value);
			return new Disposable(() => observers.Remove(observer));
		}

		public override string ToString() => value == null ? "(null)" : value.ToString();
	}

	[Serializable]
	public class IntReactiveProperty : ReactiveProperty<int>
	{
		public IntReactiveProperty(int initialValue) : base(initialValue) { }
	}

	sealed class Disposable : IDisposable
	{
		Action dispose;
		public Disposable(Action dispose) { this.dispose = dispose; }
		public void Dispose() { var d = dispose; dispose = null; d?.Invoke(); }
	}

	sealed class Observer<T> : IObserver<T>
	{
		readonly Action<T> onNext;
		readonly Action onCompleted;
		public Observer(Action<T> onNext, Action onCompleted = null) { this.onNext = onNext; this.onCompleted = onCompleted; }
		public void OnNext(T v) => onNext(v);
		public void OnError(Exception e) => throw e;
		public void OnCompleted() => onCompleted?.Invoke();
	}

	public static class ObservableExtensions
	{
		public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext) => source.Subscribe(new Observer<T>(onNext));
	}

	public static class Observable
	{
		/// <summary>Forwards values until the target's GameObject is destroyed, then completes.</summary>
		public static IObservable<T> TakeUntilDestroy<T>(this IObservable<T> source, Component target) => new TakeUntilDestroyObservable<T>(source, target);

		sealed class TakeUntilDestroyObservable<T> : IObservable<T>
		{
			readonly IObservable<T> source;
			readonly Component target;
			public TakeUntilDestroyObservable(IObservable<T> source, Component target) { this.source = source; this.target = target; }

			public IDisposable Subscribe(IObserver<T> observer)
			{
				if (target == null) { observer.OnCompleted(); return new Disposable(null); }
				var trigger = target.GetComponent<Triggers.ObservableDestroyTrigger>() ?? target.gameObject.AddComponent<Triggers.ObservableDestroyTrigger>();
				var inner = source.Subscribe(observer);
				Action destroyed = () => { inner.Dispose(); observer.OnCompleted(); };
				trigger.onDestroy += destroyed;
				return new Disposable(() => { inner.Dispose(); trigger.onDestroy -= destroyed; });
			}
		}
	}
}

namespace UniRx.Triggers
{
	/// <summary>Tells the subscriptions tied to its GameObject when that object is destroyed.</summary>
	public class ObservableDestroyTrigger : MonoBehaviour
	{
		internal event Action onDestroy;
		void OnDestroy() => onDestroy?.Invoke();
	}
}
