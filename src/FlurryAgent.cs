/*
 * Thin bridge from C# to the Android Java analytics class through Unity's JNI helpers. Most
 * methods forward their arguments to the static Java method of the same name. The session calls
 * also pass the current Unity activity. Event parameters are copied into a java.util.HashMap, and
 * Dispose releases the Java class handle. Instance lazily creates one shared wrapper, but Flurry
 * builds its own with new.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;      // para el metodo ToArray

public class FlurryAgent: IDisposable {

    private static FlurryAgent _instance = null;
    public static FlurryAgent Instance
    {
        get
        {
            if (_instance == null )
            {
                _instance = new FlurryAgent();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Each wrapper gets its own Java class reference when it is built, which Dispose later
    /// releases.
    /// </summary>
    private AndroidJavaClass cls_FlurryAgent = new AndroidJavaClass("com.flurry.android.FlurryAgent");

    /// <summary>
    /// Keys and values are joined with {K} and pairs with {P}, so a to 1 and b to 2 give
    /// a{K}1{P}b{K}2; an empty dictionary gives an empty string.
    /// </summary>
    static private string dictionaryToSimpleString(Dictionary<string,string> dic) {
        string s = "";
        string[] keys = dic.Keys.ToArray();

        bool primero = true;

        foreach(string key in keys) {
            if (!primero) {
                s += "{P}";
            }
            s += key + "{K}" + dic[key];
            primero = false;
        }

        return s;
    }

    public void onStartSession(string apiKey) 
    {
        // The using blocks release the Java references to UnityPlayer and the activity right after
        // the call.
        using (AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
            using (AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity")) {
                cls_FlurryAgent.CallStatic("onStartSession", obj_Activity, apiKey);
           }
        }
    }

    public void onEndSession()
    {
        using (AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
            using (AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity")) {
                cls_FlurryAgent.CallStatic("onEndSession", obj_Activity);
            }
        }
    }

    public void logEvent(string eventId)
    {
        cls_FlurryAgent.CallStatic("logEvent", eventId);
    }

    public void setContinueSessionMillis(long milliseconds)
    {
        cls_FlurryAgent.CallStatic("setContinueSessionMillis", milliseconds);
    }

    public void onError(string errorId, string message, string errorClass)
    {
        cls_FlurryAgent.CallStatic("onError", errorId, message, errorClass);
    }

    public void onPageView()
    {
        cls_FlurryAgent.CallStatic("onPageView");
    }

    public void setLogEnabled(bool enabled)
    {
        cls_FlurryAgent.CallStatic("setLogEnabled", enabled);
    }

    public void setUserID(string userId)
    {
        cls_FlurryAgent.CallStatic("setUserID", userId);
    }

    public void setAge(int age)
    {
        cls_FlurryAgent.CallStatic("setAge", age);
    }

    public void setReportLocation(bool reportLocation)
    {
        cls_FlurryAgent.CallStatic("setReportLocation", reportLocation);
    }

    public void logEvent(string eventId, Dictionary<string,string> parameters) {

        // The map is released when the block ends, after the Java logEvent call has received it.
        using (AndroidJavaObject hashMapObject = new AndroidJavaObject("java.util.HashMap")) {

            // Get the handle to the method
            IntPtr putMethod = AndroidJNIHelper.GetMethodID(hashMapObject.GetRawClass(), "put", "(Ljava/lang/Object;Ljava/lang/Object;)Ljava/lang/Object;");


            // ready for the key value pair arguments
            object[] args = new object[2];

            // The put method id and the args array are reused for every pair; only the Java key
            // and value strings are new each time.
            foreach (KeyValuePair<string, string> kvp in parameters) {
                using (AndroidJavaObject k = new AndroidJavaObject("java.lang.String", kvp.Key)) {
                    using (AndroidJavaObject v = new AndroidJavaObject("java.lang.String", kvp.Value)) {
                        // Each key and value is wrapped as a java.lang.String and released after
                        // its put call.
                        args[0] = k;
                        args[1] = v;
                        AndroidJNI.CallObjectMethod(hashMapObject.GetRawObject(), putMethod, AndroidJNIHelper.CreateJNIArgArray(args));
                    }
                }
            }
            // Passing the HashMap selects the Java overload of logEvent that takes an event id and
            // a parameter map.
            cls_FlurryAgent.CallStatic("logEvent", eventId, hashMapObject);
        }
    }

    //Dispose
    public void Dispose()
    {
        cls_FlurryAgent.Dispose();
    }
}
