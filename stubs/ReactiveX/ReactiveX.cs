// Stand-in for the RxJava binding (ReactiveX.*): Flowable and Single made from an emitting source, run on a
// background thread (SubscribeOn) and answering on the thread that subscribed (ObserveOn the main thread:
// its synchronization context, where it has one), with a disposable that drops what comes after Dispose.
using System.Threading;
using System.Threading.Tasks;
using Java.Lang;
using ReactiveX.Disposables;
using ReactiveX.Functions;

namespace ReactiveX
{
    public enum BackpressureStrategy
    {
        Latest
    }

    public interface IFlowableEmitter
    {
        void OnNext(Object value);

        void OnError(Throwable error);

        bool TryOnError(Throwable error);
    }

    public interface ISingleEmitter
    {
        void OnSuccess(Object value);

        void OnError(Throwable error);

        bool TryOnError(Throwable error);
    }

    public interface IFlowableOnSubscribe
    {
        void Subscribe(IFlowableEmitter emitter);
    }

    public interface ISingleOnSubscribe
    {
        void Subscribe(ISingleEmitter emitter);
    }

    public abstract class Scheduler
    {
        internal abstract void Schedule(System.Action action);
    }

    public sealed class Flowable : Source<Flowable>
    {
        private readonly IFlowableOnSubscribe OnSubscribe;

        private Flowable(IFlowableOnSubscribe onSubscribe)
        {
            OnSubscribe = onSubscribe;
        }

        /// <summary>
        /// The strategy is ignored here, so every value goes straight on. RxJava's Flowable.create
        /// uses it to buffer or drop values that a slow subscriber can't take.
        /// </summary>
        public static Flowable Create(IFlowableOnSubscribe source, BackpressureStrategy strategy) => new Flowable(source);

        private protected override void Start(Emitter emitter) => OnSubscribe.Subscribe(emitter);
    }

    public sealed class Single : Source<Single>
    {
        private readonly ISingleOnSubscribe OnSubscribe;

        private Single(ISingleOnSubscribe onSubscribe)
        {
            OnSubscribe = onSubscribe;
        }

        public static Single Create(ISingleOnSubscribe source) => new Single(source);

        private protected override void Start(Emitter emitter) => OnSubscribe.Subscribe(emitter);
    }

    public abstract class Source<T> where T : Source<T>
    {
        private Scheduler SubscribeScheduler;
        private Scheduler ObserveScheduler;

        /// <summary>
        /// SubscribeOn and ObserveOn change this source and return it. In RxJava these operators
        /// return a new source and leave this one unchanged.
        /// </summary>
        public T SubscribeOn(Scheduler scheduler)
        {
            SubscribeScheduler = scheduler;
            return (T)this;
        }

        public T ObserveOn(Scheduler scheduler)
        {
            ObserveScheduler = scheduler;
            return (T)this;
        }

        public IDisposable Subscribe(IConsumer onNext, IConsumer onError)
        {
            var emitter = new Emitter(onNext, onError, ObserveScheduler);
            if (SubscribeScheduler == null)
                Start(emitter);
            else
                SubscribeScheduler.Schedule(() => Start(emitter));
            return emitter;
        }

        private protected abstract void Start(Emitter emitter);
    }

    internal sealed class Emitter : IFlowableEmitter, ISingleEmitter, IDisposable
    {
        private readonly IConsumer OnNextConsumer;
        private readonly IConsumer OnErrorConsumer;
        private readonly Scheduler Observer;
        private volatile bool Disposed;
        private volatile bool Terminated;

        internal Emitter(IConsumer onNext, IConsumer onError, Scheduler observer)
        {
            OnNextConsumer = onNext;
            OnErrorConsumer = onError;
            Observer = observer;
        }

        public bool IsDisposed => Disposed;

        public void Dispose() => Disposed = true;

        public void OnNext(Object value) => Deliver(OnNextConsumer, value, false);

        public void OnSuccess(Object value) => Deliver(OnNextConsumer, value, true);

        /// <summary>
        /// An error after termination or Dispose is dropped silently here; RxJava's create emitters
        /// pass it to RxJavaPlugins.onError.
        /// </summary>
        public void OnError(Throwable error) => Deliver(OnErrorConsumer, error, true);

        public bool TryOnError(Throwable error)
        {
            if (Disposed || Terminated)
                return false;
            OnError(error);
            return true;
        }

        private void Deliver(IConsumer consumer, Object value, bool terminal)
        {
            if (Disposed || Terminated)
                return;
            Terminated = terminal;
            void Accept()
            {
                if (!Disposed)
                    consumer.Accept(value);
            }
            if (Observer == null)
                Accept();
            else
                Observer.Schedule(Accept);
        }
    }
}

namespace ReactiveX.Functions
{
    public interface IConsumer
    {
        void Accept(Object value);
    }

    public interface IAction
    {
        void Run();
    }
}

namespace ReactiveX.Disposables
{
    public interface IDisposable
    {
        bool IsDisposed { get; }

        void Dispose();
    }
}

namespace ReactiveX.Schedulers
{
    public static class Schedulers
    {
        private static readonly Scheduler ComputationScheduler = new PoolScheduler();

        public static Scheduler Computation() => ComputationScheduler;

        private sealed class PoolScheduler : Scheduler
        {
            internal override void Schedule(System.Action action) => Task.Run(action);
        }
    }
}

namespace ReactiveX.Android.Schedulers
{
    /// <summary>
    /// Unlike Android, where MainThread always means the main looper, this stub follows the
    /// caller's context.
    /// </summary>
    public static class AndroidSchedulers
    {
        /// <summary>
        /// The thread that asks for it: its synchronization context, or the emitting thread where it has none.
        /// </summary>
        public static Scheduler MainThread() => new ContextScheduler(SynchronizationContext.Current);

        private sealed class ContextScheduler : Scheduler
        {
            private readonly SynchronizationContext Context;

            internal ContextScheduler(SynchronizationContext context)
            {
                Context = context;
            }

            internal override void Schedule(System.Action action)
            {
                if (Context == null)
                    action();
                else
                    Context.Post(_ => action(), null);
            }
        }
    }
}
