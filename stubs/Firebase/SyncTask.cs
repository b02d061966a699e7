// Stand-in for the Firebase SDK's returned tasks: already-finished System.Threading.Tasks tasks whose ContinueWith runs at once, on the calling thread (not the real SDK).
using System;
using System.Threading.Tasks;

namespace Firebase
{
    // stand-in only
    public class SyncTask : Task
    {
        SyncTask(Action body) : base(body)
        {
            // Unlike the tasks the Firebase SDK returns, the body runs here, inside the
            // constructor and on the calling thread, so each returned task is already finished.
            RunSynchronously();
        }

        public static new SyncTask Run(Action body)
        {
            return new SyncTask(body);
        }

        public new SyncTask ContinueWith(Action<Task> continuation)
        {
            return SyncTask.Run(() => continuation(this));
        }

        public new SyncTask<TResult> ContinueWith<TResult>(Func<Task, TResult> continuation)
        {
            return SyncTask<TResult>.Run(() => continuation(this));
        }
    }

    // stand-in only
    public class SyncTask<T> : Task<T>
    {
        SyncTask(Func<T> body) : base(body)
        {
            RunSynchronously();
        }

        public static SyncTask<T> Run(Func<T> body)
        {
            return new SyncTask<T>(body);
        }

        public static SyncTask<T> FromResult(T result)
        {
            return new SyncTask<T>(() => result);
        }

        public new SyncTask ContinueWith(Action<Task<T>> continuation)
        {
            return SyncTask.Run(() => continuation(this));
        }

        public new SyncTask<TResult> ContinueWith<TResult>(Func<Task<T>, TResult> continuation)
        {
            return SyncTask<TResult>.Run(() => continuation(this));
        }
    }
}
