using System;

namespace IxveTec.Handlers
{
    /// <summary>
    /// Other components subscribe here to respond when the server rejects the user's credentials.
    /// </summary>
    public interface IGlobalEventsHandler
    {
        /// <summary>
        /// Event is called when the server responses with an 401(user authorization) error
        /// </summary>
        event Action<object, object> OnUserAuthorizationException;
    }
}
