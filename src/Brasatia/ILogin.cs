using System;

namespace Brasatia
{
    /// <summary>
    /// Login through one platform's sign-in. OnLogin emits once the attempt has an answer.
    /// </summary>
    public interface ILogin
    {
        IObservable<bool> OnLogin { get; }

        void TryLogin(string userId, string pass);
    }
}
