/*
 * Exposes one application-wide event with two untyped arguments for user authorization exceptions;
 * the constructor sets nothing up.
 */
using System;

namespace IxveTec.Handlers
{
    public class GlobalEventsHandler : IGlobalEventsHandler
    {
        #region Events
        public event Action<object, object> OnUserAuthorizationException;
        #endregion

        #region constructors
        public GlobalEventsHandler() 
        {

        }
        #endregion
    }
}
