/*
 * Implements ILogin with a subject exposed as OnLogin; TryLogin does nothing with its arguments,
 * so this class never pushes a value to OnLogin.
 */
using System;
using UniRx;

namespace Brasatia
{
    public class LoginDmmAndroidModel : ILogin
    {
        private Subject<bool> onLoginSubject = new Subject<bool>();
        public IObservable<bool> OnLogin{get{ return this.onLoginSubject;}}

        public LoginDmmAndroidModel()
        {
            
        }

        public void TryLogin(string userId, string pass)
        {
            
        }
    }
}
