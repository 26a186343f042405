// A stand-in of the Unity engine's Android bridge and of the Android activity behind
// com.unity3d.player.UnityPlayer.currentActivity, with its ad and billing services. Every static call is
// written to the log; showVideoInGame shows a rewarded video that is watched to its end and then sends
// viewsuccess to the GameObject "UIData", as UnitySendMessage would; startbuy completes no purchase.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        readonly string className;

        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        public T GetStatic<T>(string fieldName)
        {
            if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity" && typeof(T) == typeof(AndroidJavaObject))
                return (T)(object)new AndroidJavaObject("com.unity3d.player.UnityPlayerActivity");
            return default(T);
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Host.Write("android: " + methodName + "(" + string.Join(", ", args) + ")");
            if (methodName == "showVideoInGame")
                Host.nextFrame.Add(delegate { UnitySendMessage("UIData", "viewsuccess", ""); });
            else if (methodName == "startbuy")
                Host.Write("android: purchase of " + string.Join(", ", args) + " not completed");
        }

        static void UnitySendMessage(string objectName, string methodName, string message)
        {
            GameObject target = GameObject.Find(objectName);
            if (target == null) Debug.LogError("UnitySendMessage: object " + objectName + " not found");
            else target.SendMessage(methodName, message);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
