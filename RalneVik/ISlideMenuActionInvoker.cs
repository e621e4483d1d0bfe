/*
 * Lets managed code drive a Java object of class com/jkb/slidemenu/SlideMenuAction through the
 * ISlideMenuAction interface, and lets Java call back into a managed implementation of it. The
 * constructor checks the handle against the Java class and keeps a global reference to the
 * object's own runtime class. Each member resolves its JNI method ID against that class on first
 * use, caches it in a per-instance field, and then calls through JNIEnv. For the opposite
 * direction, each static n_ method takes a native this pointer, finds the managed ISlideMenuAction
 * for it and forwards the call; its Get...Handler method wraps it in a delegate only once and
 * caches it in a static field. Dispose releases the global class reference.
 */
using System;
using Android.Runtime;
using Com.Jkb.Slidemenu;

namespace Com.Jkb.Slidemenu
{
    /// <summary>
    /// Binds this managed type to the Java name com/jkb/slidemenu/SlideMenuAction;
    /// DoNotGenerateAcw=true means no Android callable wrapper is produced for this invoker type.
    /// </summary>
    [Register ("com/jkb/slidemenu/SlideMenuAction", DoNotGenerateAcw=true)]
    internal class ISlideMenuActionInvoker : Java.Lang.Object, ISlideMenuAction
    {
        /// <summary>
        /// Looked up once, when the type is initialised, and shared by all instances; Validate uses
        /// it only to check that an incoming handle is an instance of this Java class.
        /// </summary>
        private static IntPtr java_class_ref = JNIEnv.FindClass ("com/jkb/slidemenu/SlideMenuAction");

        /// <summary>
        /// Global reference to the runtime class of the wrapped object, which can be a subclass of
        /// the Java class above; every method ID below is resolved against it. It is zero after
        /// Dispose.
        /// </summary>
        IntPtr class_ref;

        /// <summary>
        /// Tells the Java.Lang.Object base which Java class this instance belongs to, so it reports
        /// the object's actual class and not the static one.
        /// </summary>
        protected override IntPtr ThresholdClass
        {
            get { return class_ref; }
        }

        protected override Type ThresholdType
        {
            get { return typeof (ISlideMenuActionInvoker); }
        }

        /// <summary>
        /// Hides the base GetObject and forwards to the generic version, which returns an existing
        /// managed peer for the handle or creates one under the given ownership rules.
        /// </summary>
        public static new ISlideMenuAction GetObject (IntPtr handle, JniHandleOwnership transfer)
        {
            return Java.Lang.Object.GetObject<ISlideMenuAction> (handle, transfer);
        }

        /// <summary>
        /// Runs inside the constructor initializer, before the base constructor takes the handle. A
        /// handle of another class therefore throws InvalidCastException before any peer is set up,
        /// and the message names the class the handle really has.
        /// </summary>
        static IntPtr Validate (IntPtr handle)
        {
            if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
                throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
                        JNIEnv.GetClassNameFromInstance (handle), "com.jkb.slidemenu.SlideMenuAction"));
            return handle;
        }

        /// <summary>
        /// The zero check and the reset together make sure the global reference is deleted only
        /// once, even if Dispose runs a second time. The base class then releases the object handle
        /// itself.
        /// </summary>
        protected override void Dispose (bool disposing)
        {
            if (class_ref != IntPtr.Zero)
                JNIEnv.DeleteGlobalRef (class_ref);
            class_ref = IntPtr.Zero;
            base.Dispose (disposing);
        }
        /// <summary>
        /// GetObjectClass returns a local reference that is valid only in the current JNI frame. It
        /// is turned into a global reference so it can outlive this call, and the local one is
        /// deleted at once so it does not use up a slot in the local reference table.
        /// </summary>
        public ISlideMenuActionInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
        {
            IntPtr local_ref = JNIEnv.GetObjectClass ((base.Handle));
            class_ref = JNIEnv.NewGlobalRef (local_ref);
            JNIEnv.DeleteLocalRef (local_ref);
        }

        /// <summary>
        /// Cache for the callback delegate; static, so one delegate serves every instance.
        /// </summary>
        static Delegate cb_isLeftSlideOpen;
        /// <summary>
        /// Creates the JNI-facing wrapper around n_IsLeftSlideOpen on the first call and returns
        /// the cached one afterwards. The delegate signature (env, this) -&gt; bool matches the
        /// Java signature ()Z.
        /// </summary>
        private static Delegate GetIsLeftSlideOpenHandler ()
        {
            if (cb_isLeftSlideOpen == null)
                cb_isLeftSlideOpen = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsLeftSlideOpen);
            return cb_isLeftSlideOpen;
        }

        /// <summary>
        /// Entry point from Java. DoNotTransfer is used because the this-reference belongs to the
        /// caller's JNI frame and must not be released here; the result is read from the managed
        /// object's property.
        /// </summary>
        static bool n_IsLeftSlideOpen (IntPtr jnienv, IntPtr native__this)
        {
            ISlideMenuAction __this = GetObject<ISlideMenuAction> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return __this.IsLeftSlideOpen;
        }

        /// <summary>
        /// Per-instance method ID cache; IntPtr.Zero means it has not been resolved yet.
        /// </summary>
        IntPtr id_isLeftSlideOpen;
        /// <summary>
        /// "()Z" is the JNI signature for no arguments returning boolean. The ID is looked up on
        /// the first read, and each read after that reuses it.
        /// </summary>
        public unsafe bool IsLeftSlideOpen {
            get {
                if (id_isLeftSlideOpen == IntPtr.Zero)
                    id_isLeftSlideOpen = JNIEnv.GetMethodID (class_ref, "isLeftSlideOpen", "()Z");
                return JNIEnv.CallBooleanMethod (Handle, id_isLeftSlideOpen);
            }
        }

        /// <summary>
        /// Same caching pattern as the left-open callback, here for isRightSlideOpen.
        /// </summary>
        static Delegate cb_isRightSlideOpen;
        private static Delegate GetIsRightSlideOpenHandler ()
        {
            if (cb_isRightSlideOpen == null)
                cb_isRightSlideOpen = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsRightSlideOpen);
            return cb_isRightSlideOpen;
        }

        /// <summary>
        /// Forwards a Java call to the managed IsRightSlideOpen without taking ownership of the
        /// caller's reference.
        /// </summary>
        static bool n_IsRightSlideOpen (IntPtr jnienv, IntPtr native__this)
        {
            ISlideMenuAction __this = GetObject<ISlideMenuAction> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return __this.IsRightSlideOpen;
        }

        IntPtr id_isRightSlideOpen;
        /// <summary>
        /// Reads the right-side open state from the Java object; the method ID is resolved lazily
        /// against class_ref, just like the left-side property.
        /// </summary>
        public unsafe bool IsRightSlideOpen {
            get {
                if (id_isRightSlideOpen == IntPtr.Zero)
                    id_isRightSlideOpen = JNIEnv.GetMethodID (class_ref, "isRightSlideOpen", "()Z");
                return JNIEnv.CallBooleanMethod (Handle, id_isRightSlideOpen);
            }
        }

        /// <summary>
        /// Static cache for the delegate that returns a view handle to Java.
        /// </summary>
        static Delegate cb_getSlideContentView;
        private static Delegate GetGetSlideContentViewHandler ()
        {
            if (cb_getSlideContentView == null)
                cb_getSlideContentView = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetSlideContentView);
            return cb_getSlideContentView;
        }

        /// <summary>
        /// ToLocalJniHandle makes a new local reference for the view, so Java receives a handle it
        /// can use. A null view gives a zero handle.
        /// </summary>
        static IntPtr n_GetSlideContentView (IntPtr jnienv, IntPtr native__this)
        {
            ISlideMenuAction __this = GetObject<ISlideMenuAction> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle (__this.SlideContentView);
        }

        IntPtr id_getSlideContentView;
        /// <summary>
        /// The signature "()Landroid/view/View;" returns an object. CallObjectMethod hands back a
        /// local reference, and TransferLocalRef gives GetObject ownership of it, so it is released
        /// once the managed peer has been found or created; a zero result comes back as null.
        /// </summary>
        public unsafe Android.Views.View SlideContentView {
            get  {
                if (id_getSlideContentView == IntPtr.Zero)
                    id_getSlideContentView = JNIEnv.GetMethodID (class_ref, "getSlideContentView", "()Landroid/view/View;");
                return GetObject<Android.Views.View> (JNIEnv.CallObjectMethod (Handle, id_getSlideContentView), JniHandleOwnership.TransferLocalRef);
            }
        }

        static Delegate cb_getSlideLeftView;
        private static Delegate GetGetSlideLeftViewHandler ()
        {
            if (cb_getSlideLeftView == null)
                cb_getSlideLeftView = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetSlideLeftView);
            return cb_getSlideLeftView;
        }

        /// <summary>
        /// Same conversion as the content-view callback: the managed left view becomes a fresh
        /// local handle for Java, and null becomes zero.
        /// </summary>
        static IntPtr n_GetSlideLeftView (IntPtr jnienv, IntPtr native__this)
        {
            ISlideMenuAction __this = GetObject<ISlideMenuAction> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle (__this.SlideLeftView);
        }

        IntPtr id_getSlideLeftView;
        /// <summary>
        /// Gets the left view as a managed Android.Views.View, taking ownership of the local
        /// reference that the call returns.
        /// </summary>
        public unsafe Android.Views.View SlideLeftView {
            get  {
                if (id_getSlideLeftView == IntPtr.Zero)
                    id_getSlideLeftView = JNIEnv.GetMethodID (class_ref, "getSlideLeftView", "()Landroid/view/View;");
                return GetObject<Android.Views.View> (JNIEnv.CallObjectMethod (Handle, id_getSlideLeftView), JniHandleOwnership.TransferLocalRef);
            }
        }

        static Delegate cb_getSlideRightView;
        private static Delegate GetGetSlideRightViewHandler ()
        {
            if (cb_getSlideRightView == null)
                cb_getSlideRightView = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetSlideRightView);
            return cb_getSlideRightView;
        }

        /// <summary>
        /// Returns the managed right view to Java as a new local reference.
        /// </summary>
        static IntPtr n_GetSlideRightView (IntPtr jnienv, IntPtr native__this)
        {
            ISlideMenuAction __this = GetObject<ISlideMenuAction> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle (__this.SlideRightView);
        }

        IntPtr id_getSlideRightView;
        /// <summary>
        /// Right-side counterpart of SlideLeftView, with the same lazy ID lookup and the same
        /// local-reference ownership transfer.
        /// </summary>
        public unsafe Android.Views.View SlideRightView {
            get  {
                if (id_getSlideRightView == IntPtr.Zero)
                    id_getSlideRightView = JNIEnv.GetMethodID (class_ref, "getSlideRightView", "()Landroid/view/View;");
                return GetObject<Android.Views.View> (JNIEnv.CallObjectMethod (Handle, id_getSlideRightView), JniHandleOwnership.TransferLocalRef);
            }
        }

        /// <summary>
        /// Cache for the no-argument, void callback; Action&lt;IntPtr, IntPtr&gt; matches the Java
        /// signature ()V.
        /// </summary>
        static Delegate cb_closeLeftSlide;
        private static Delegate GetCloseLeftSlideHandler ()
        {
            if (cb_closeLeftSlide == null)
                cb_closeLeftSlide = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_CloseLeftSlide);
            return cb_closeLeftSlide;
        }

        /// <summary>
        /// Forwards a Java closeLeftSlide call to the managed implementation.
        /// </summary>
        static void n_CloseLeftSlide (IntPtr jnienv, IntPtr native__this)
        {
            ISlideMenuAction __this = GetObject<ISlideMenuAction> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.CloseLeftSlide ();
        }

        IntPtr id_closeLeftSlide;
        /// <summary>
        /// A void call with no arguments, so no argument array is needed, unlike the setters
        /// further down.
        /// </summary>
        public unsafe void CloseLeftSlide ()
        {
            if (id_closeLeftSlide == IntPtr.Zero)
                id_closeLeftSlide = JNIEnv.GetMethodID (class_ref, "closeLeftSlide", "()V");
            JNIEnv.CallVoidMethod (Handle, id_closeLeftSlide);
        }

        static Delegate cb_closeRightSlide;
        private static Delegate GetCloseRightSlideHandler ()
        {
            if (cb_closeRightSlide == null)
                cb_closeRightSlide = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_CloseRightSlide);
            return cb_closeRightSlide;
        }

        /// <summary>
        /// Forwards a Java closeRightSlide call to the managed object.
        /// </summary>
        static void n_CloseRightSlide (IntPtr jnienv, IntPtr native__this)
        {
            ISlideMenuAction __this = GetObject<ISlideMenuAction> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.CloseRightSlide ();
        }

        IntPtr id_closeRightSlide;
        public unsafe void CloseRightSlide ()
        {
            if (id_closeRightSlide == IntPtr.Zero)
                id_closeRightSlide = JNIEnv.GetMethodID (class_ref, "closeRightSlide", "()V");
            JNIEnv.CallVoidMethod (Handle, id_closeRightSlide);
        }

        static Delegate cb_openLeftSlide;
        private static Delegate GetOpenLeftSlideHandler ()
        {
            if (cb_openLeftSlide == null)
                cb_openLeftSlide = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_OpenLeftSlide);
            return cb_openLeftSlide;
        }

        /// <summary>
        /// Forwards a Java openLeftSlide call to the managed object.
        /// </summary>
        static void n_OpenLeftSlide (IntPtr jnienv, IntPtr native__this)
        {
            ISlideMenuAction __this = GetObject<ISlideMenuAction> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.OpenLeftSlide ();
        }

        IntPtr id_openLeftSlide;
        /// <summary>
        /// Resolves openLeftSlide ()V once per instance and then invokes it on the wrapped Java
        /// object.
        /// </summary>
        public unsafe void OpenLeftSlide ()
        {
            if (id_openLeftSlide == IntPtr.Zero)
                id_openLeftSlide = JNIEnv.GetMethodID (class_ref, "openLeftSlide", "()V");
            JNIEnv.CallVoidMethod (Handle, id_openLeftSlide);
        }

        static Delegate cb_openRightSlide;
        private static Delegate GetOpenRightSlideHandler ()
        {
            if (cb_openRightSlide == null)
                cb_openRightSlide = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_OpenRightSlide);
            return cb_openRightSlide;
        }

        /// <summary>
        /// Forwards a Java openRightSlide call to the managed object.
        /// </summary>
        static void n_OpenRightSlide (IntPtr jnienv, IntPtr native__this)
        {
            ISlideMenuAction __this = GetObject<ISlideMenuAction> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.OpenRightSlide ();
        }

        IntPtr id_openRightSlide;
        public unsafe void OpenRightSlide ()
        {
            if (id_openRightSlide == IntPtr.Zero)
                id_openRightSlide = JNIEnv.GetMethodID (class_ref, "openRightSlide", "()V");
            JNIEnv.CallVoidMethod (Handle, id_openRightSlide);
        }

        /// <summary>
        /// The _F suffix tracks the float parameter; the delegate type Action&lt;IntPtr, IntPtr,
        /// float&gt; has to match the Java signature (F)V.
        /// </summary>
        static Delegate cb_setContentAlpha_F;
        private static Delegate GetSetContentAlpha_FHandler ()
        {
            if (cb_setContentAlpha_F == null)
                cb_setContentAlpha_F = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, float>) n_SetContentAlpha_F);
            return cb_setContentAlpha_F;
        }

        static void n_SetContentAlpha_F (IntPtr jnienv, IntPtr native__this, float p0)
        {
            ISlideMenuAction __this = GetObject<ISlideMenuAction> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.SetContentAlpha (p0);
        }

        IntPtr id_setContentAlpha_F;
        /// <summary>
        /// The single argument goes into a one-slot JValue array on the stack, so no heap
        /// allocation is made. The JValue constructor chosen by the argument's type must match the
        /// signature: a C# float such as 0.5f fills the float slot that "(F)V" expects.
        /// </summary>
        public unsafe void SetContentAlpha (float p0)
        {
            if (id_setContentAlpha_F == IntPtr.Zero)
                id_setContentAlpha_F = JNIEnv.GetMethodID (class_ref, "setContentAlpha", "(F)V");
            JValue* __args = stackalloc JValue [1];
            __args [0] = new JValue (p0);
            JNIEnv.CallVoidMethod (Handle, id_setContentAlpha_F, __args);
        }

        static Delegate cb_setContentShadowColor_I;
        private static Delegate GetSetContentShadowColor_IHandler ()
        {
            if (cb_setContentShadowColor_I == null)
                cb_setContentShadowColor_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetContentShadowColor_I);
            return cb_setContentShadowColor_I;
        }

        /// <summary>
        /// The Java int arrives as a C# int and is passed on unchanged to the managed
        /// implementation.
        /// </summary>
        static void n_SetContentShadowColor_I (IntPtr jnienv, IntPtr native__this, int p0)
        {
            ISlideMenuAction __this = GetObject<ISlideMenuAction> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.SetContentShadowColor (p0);
        }

        IntPtr id_setContentShadowColor_I;
        /// <summary>
        /// Packs the int into a JValue for "(I)V". The full 32-bit value is passed through as-is,
        /// with no range check here.
        /// </summary>
        public unsafe void SetContentShadowColor (int p0)
        {
            if (id_setContentShadowColor_I == IntPtr.Zero)
                id_setContentShadowColor_I = JNIEnv.GetMethodID (class_ref, "setContentShadowColor", "(I)V");
            JValue* __args = stackalloc JValue [1];
            __args [0] = new JValue (p0);
            JNIEnv.CallVoidMethod (Handle, id_setContentShadowColor_I, __args);
        }

        static Delegate cb_setContentToggle_Z;
        private static Delegate GetSetContentToggle_ZHandler ()
        {
            if (cb_setContentToggle_Z == null)
                cb_setContentToggle_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SetContentToggle_Z);
            return cb_setContentToggle_Z;
        }

        /// <summary>
        /// A Java boolean (Z) reaches the managed method as a C# bool.
        /// </summary>
        static void n_SetContentToggle_Z (IntPtr jnienv, IntPtr native__this, bool p0)
        {
            ISlideMenuAction __this = GetObject<ISlideMenuAction> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.SetContentToggle (p0);
        }

        IntPtr id_setContentToggle_Z;
        /// <summary>
        /// The bool is wrapped in a JValue to match "(Z)V"; the call sends it to the Java object
        /// unchanged.
        /// </summary>
        public unsafe void SetContentToggle (bool p0)
        {
            if (id_setContentToggle_Z == IntPtr.Zero)
                id_setContentToggle_Z = JNIEnv.GetMethodID (class_ref, "setContentToggle", "(Z)V");
            JValue* __args = stackalloc JValue [1];
            __args [0] = new JValue (p0);
            JNIEnv.CallVoidMethod (Handle, id_setContentToggle_Z, __args);
        }

        static Delegate cb_setParallaxSwitch_Z;
        private static Delegate GetSetParallaxSwitch_ZHandler ()
        {
            if (cb_setParallaxSwitch_Z == null)
                cb_setParallaxSwitch_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SetParallaxSwitch_Z);
            return cb_setParallaxSwitch_Z;
        }

        /// <summary>
        /// Forwards the boolean parallax flag from Java to the managed implementation.
        /// </summary>
        static void n_SetParallaxSwitch_Z (IntPtr jnienv, IntPtr native__this, bool p0)
        {
            ISlideMenuAction __this = GetObject<ISlideMenuAction> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.SetParallaxSwitch (p0);
        }

        IntPtr id_setParallaxSwitch_Z;
        /// <summary>
        /// Same one-argument boolean pattern as SetContentToggle, aimed at the Java method
        /// setParallaxSwitch.
        /// </summary>
        public unsafe void SetParallaxSwitch (bool p0)
        {
            if (id_setParallaxSwitch_Z == IntPtr.Zero)
                id_setParallaxSwitch_Z = JNIEnv.GetMethodID (class_ref, "setParallaxSwitch", "(Z)V");
            JValue* __args = stackalloc JValue [1];
            __args [0] = new JValue (p0);
            JNIEnv.CallVoidMethod (Handle, id_setParallaxSwitch_Z, __args);
        }

        static Delegate cb_setSlideMode_I;
        private static Delegate GetSetSlideMode_IHandler ()
        {
            if (cb_setSlideMode_I == null)
                cb_setSlideMode_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetSlideMode_I);
            return cb_setSlideMode_I;
        }

        /// <summary>
        /// Passes the int mode straight to the managed SetSlideMode; nothing here checks it against
        /// the allowed constants.
        /// </summary>
        static void n_SetSlideMode_I (IntPtr jnienv, IntPtr native__this, int p0)
        {
            ISlideMenuAction __this = GetObject<ISlideMenuAction> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.SetSlideMode (p0);
        }

        IntPtr id_setSlideMode_I;
        /// <summary>
        /// IntDefAttribute marks the parameter as meant to take one of four ISlideMenuAction
        /// constants, but the method itself does not check this: any int is packed into the JValue
        /// and sent through "(I)V".
        /// </summary>
        public unsafe void SetSlideMode ([global::Android.Runtime.IntDefAttribute (Type="Com.Jkb.Slidemenu.ISlideMenuAction", Fields=new string [] {"SlideModeLeft", "SlideModeRight", "SlideModeLeftRight", "SlideModeNone"})]int p0)
        {
            if (id_setSlideMode_I == IntPtr.Zero)
                id_setSlideMode_I = JNIEnv.GetMethodID (class_ref, "setSlideMode", "(I)V");
            JValue* __args = stackalloc JValue [1];
            __args [0] = new JValue (p0);
            JNIEnv.CallVoidMethod (Handle, id_setSlideMode_I, __args);
        }

        static Delegate cb_setSlidePadding_I;
        private static Delegate GetSetSlidePadding_IHandler ()
        {
            if (cb_setSlidePadding_I == null)
                cb_setSlidePadding_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetSlidePadding_I);
            return cb_setSlidePadding_I;
        }

        /// <summary>
        /// Forwards the int padding value from Java unchanged.
        /// </summary>
        static void n_SetSlidePadding_I (IntPtr jnienv, IntPtr native__this, int p0)
        {
            ISlideMenuAction __this = GetObject<ISlideMenuAction> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.SetSlidePadding (p0);
        }

        IntPtr id_setSlidePadding_I;
        /// <summary>
        /// Sends the int to the Java setSlidePadding through a one-element stack array; no bounds
        /// are enforced on this side.
        /// </summary>
        public unsafe void SetSlidePadding (int p0)
        {
            if (id_setSlidePadding_I == IntPtr.Zero)
                id_setSlidePadding_I = JNIEnv.GetMethodID (class_ref, "setSlidePadding", "(I)V");
            JValue* __args = stackalloc JValue [1];
            __args [0] = new JValue (p0);
            JNIEnv.CallVoidMethod (Handle, id_setSlidePadding_I, __args);
        }

        static Delegate cb_setSlideTime_I;
        private static Delegate GetSetSlideTime_IHandler ()
        {
            if (cb_setSlideTime_I == null)
                cb_setSlideTime_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetSlideTime_I);
            return cb_setSlideTime_I;
        }

        /// <summary>
        /// Forwards the int time value from Java to the managed SetSlideTime.
        /// </summary>
        static void n_SetSlideTime_I (IntPtr jnienv, IntPtr native__this, int p0)
        {
            ISlideMenuAction __this = GetObject<ISlideMenuAction> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.SetSlideTime (p0);
        }

        IntPtr id_setSlideTime_I;
        /// <summary>
        /// Sends the int to the Java setSlideTime exactly as given; zero or negative values are not
        /// filtered here.
        /// </summary>
        public unsafe void SetSlideTime (int p0)
        {
            if (id_setSlideTime_I == IntPtr.Zero)
                id_setSlideTime_I = JNIEnv.GetMethodID (class_ref, "setSlideTime", "(I)V");
            JValue* __args = stackalloc JValue [1];
            __args [0] = new JValue (p0);
            JNIEnv.CallVoidMethod (Handle, id_setSlideTime_I, __args);
        }

        static Delegate cb_toggleLeftSlide;
        private static Delegate GetToggleLeftSlideHandler ()
        {
            if (cb_toggleLeftSlide == null)
                cb_toggleLeftSlide = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_ToggleLeftSlide);
            return cb_toggleLeftSlide;
        }

        /// <summary>
        /// Forwards a Java toggleLeftSlide call to the managed object.
        /// </summary>
        static void n_ToggleLeftSlide (IntPtr jnienv, IntPtr native__this)
        {
            ISlideMenuAction __this = GetObject<ISlideMenuAction> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.ToggleLeftSlide ();
        }

        IntPtr id_toggleLeftSlide;
        /// <summary>
        /// Resolves toggleLeftSlide ()V on first use and calls it with no arguments.
        /// </summary>
        public unsafe void ToggleLeftSlide ()
        {
            if (id_toggleLeftSlide == IntPtr.Zero)
                id_toggleLeftSlide = JNIEnv.GetMethodID (class_ref, "toggleLeftSlide", "()V");
            JNIEnv.CallVoidMethod (Handle, id_toggleLeftSlide);
        }

        static Delegate cb_toggleRightSlide;
        private static Delegate GetToggleRightSlideHandler ()
        {
            if (cb_toggleRightSlide == null)
                cb_toggleRightSlide = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_ToggleRightSlide);
            return cb_toggleRightSlide;
        }

        /// <summary>
        /// Forwards a Java toggleRightSlide call to the managed object.
        /// </summary>
        static void n_ToggleRightSlide (IntPtr jnienv, IntPtr native__this)
        {
            ISlideMenuAction __this = GetObject<ISlideMenuAction> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.ToggleRightSlide ();
        }

        IntPtr id_toggleRightSlide;
        /// <summary>
        /// Right-side counterpart of ToggleLeftSlide, using its own cached method ID.
        /// </summary>
        public unsafe void ToggleRightSlide ()
        {
            if (id_toggleRightSlide == IntPtr.Zero)
                id_toggleRightSlide = JNIEnv.GetMethodID (class_ref, "toggleRightSlide", "()V");
            JNIEnv.CallVoidMethod (Handle, id_toggleRightSlide);
        }
    }

}
