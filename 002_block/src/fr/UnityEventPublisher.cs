using System;

namespace fr
{
    /// <summary>
    /// Passes the engine's messages on to the game's scripts that subscribe.
    /// </summary>
    public static class UnityEventPublisher
    {
        public static Action<bool> onApplicationFocusEvent;

        public static void OnApplicationFocus(bool focus)
        {
            if (onApplicationFocusEvent != null)
            {
                onApplicationFocusEvent(focus);
            }
        }
    }
}
