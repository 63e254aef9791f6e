// Stand-in for Mono.Android's Android.Animation and Android.Views.Animations: animations finish at once (end values set, end events raised).
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Animation
{
    public interface ITimeInterpolator : IJavaObject { float GetInterpolation(float input); }
    public interface ITypeEvaluator : IJavaObject { Java.Lang.Object Evaluate(float fraction, Java.Lang.Object startValue, Java.Lang.Object endValue); }

    public abstract class Animator : Java.Lang.Object
    {
        protected Animator() { }
        protected Animator(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public event EventHandler AnimationStart, AnimationEnd, AnimationCancel, AnimationRepeat;
        readonly List<IAnimatorListener> listeners = new List<IAnimatorListener>();
        public void AddListener(IAnimatorListener listener) => listeners.Add(listener);
        public void RemoveListener(IAnimatorListener listener) => listeners.Remove(listener);
        public void RemoveAllListeners() => listeners.Clear();
        public virtual long Duration { get; set; } = 300;
        public virtual long StartDelay { get; set; }
        public virtual bool IsRunning { get; protected set; }
        public virtual bool IsStarted => IsRunning;
        public ITimeInterpolator Interpolator { get; private set; }
        public virtual Animator SetDuration(long duration) { Duration = duration; return this; }
        /// <summary>
        /// The interpolator is stored but never used, because the stub jumps straight to the end;
        /// Android applies it to every frame.
        /// </summary>
        public virtual void SetInterpolator(ITimeInterpolator value) => Interpolator = value;
        public virtual void SetTarget(Java.Lang.Object target) { }
        // runs to its end on the UI queue (the device's queue; inline by default)
        public virtual void Start()
        {
            IsRunning = true;
            foreach (var l in listeners.ToArray()) l.OnAnimationStart(this);
            AnimationStart?.Invoke(this, EventArgs.Empty);
            // The delay is always 0, so Duration and StartDelay are ignored here, whereas Android
            // waits StartDelay and then plays over Duration.
            DeviceHost.Post(() => { if (IsRunning) { Advance(1f); End(); } }, 0);
        }
        protected virtual void Advance(float fraction) { }
        public virtual void End()
        {
            if (!IsRunning) return;
            Advance(1f);
            IsRunning = false;
            foreach (var l in listeners.ToArray()) l.OnAnimationEnd(this);
            AnimationEnd?.Invoke(this, EventArgs.Empty);
        }
        public virtual void Cancel()
        {
            if (!IsRunning) return;
            foreach (var l in listeners.ToArray()) l.OnAnimationCancel(this);
            AnimationCancel?.Invoke(this, EventArgs.Empty);
            // Because it ends through End, cancelling sets the end values. Android's cancel leaves
            // the values where they stopped and then raises the end callbacks.
            End();
        }
        internal void RaiseRepeat() { foreach (var l in listeners.ToArray()) l.OnAnimationRepeat(this); AnimationRepeat?.Invoke(this, EventArgs.Empty); }
        public interface IAnimatorListener : IJavaObject
        {
            void OnAnimationCancel(Animator animation);
            void OnAnimationEnd(Animator animation);
            void OnAnimationRepeat(Animator animation);
            void OnAnimationStart(Animator animation);
        }
    }
    public abstract class AnimatorListenerAdapter : Java.Lang.Object, Animator.IAnimatorListener
    {
        public virtual void OnAnimationCancel(Animator animation) { }
        public virtual void OnAnimationEnd(Animator animation) { }
        public virtual void OnAnimationRepeat(Animator animation) { }
        public virtual void OnAnimationStart(Animator animation) { }
    }

    public class ValueAnimator : Animator
    {
        public ValueAnimator() { }
        protected ValueAnimator(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        protected PropertyValuesHolder[] values = new PropertyValuesHolder[0];
        public event EventHandler<AnimatorUpdateEventArgs> Update;
        readonly List<IAnimatorUpdateListener> updateListeners = new List<IAnimatorUpdateListener>();
        public void AddUpdateListener(IAnimatorUpdateListener listener) => updateListeners.Add(listener);
        public void RemoveAllUpdateListeners() => updateListeners.Clear();
        /// <summary>
        /// RepeatCount and RepeatMode are stored but never read, so the stub never repeats and
        /// never raises repeat callbacks, unlike Android.
        /// </summary>
        public int RepeatCount { get; set; }
        public ValueAnimatorRepeatMode RepeatMode { get; set; } = ValueAnimatorRepeatMode.Restart;
        public float AnimatedFraction { get; private set; }
        public Java.Lang.Object AnimatedValue => values.Length > 0 ? values[0].ValueAt(AnimatedFraction, evaluator) : null;
        public Java.Lang.Object GetAnimatedValue(string propertyName) => Array.Find(values, v => v.PropertyName == propertyName)?.ValueAt(AnimatedFraction, evaluator);
        public PropertyValuesHolder[] GetValues() => values;
        public void SetValues(params PropertyValuesHolder[] v) => values = v ?? new PropertyValuesHolder[0];
        ITypeEvaluator evaluator;
        public void SetEvaluator(ITypeEvaluator value) => evaluator = value;
        public static ValueAnimator OfInt(params int[] v) { var a = new ValueAnimator(); a.SetIntValues(v); return a; }
        public static ValueAnimator OfFloat(params float[] v) { var a = new ValueAnimator(); a.SetFloatValues(v); return a; }
        public static ValueAnimator OfObject(ITypeEvaluator evaluator, params Java.Lang.Object[] v) { var a = new ValueAnimator(); a.evaluator = evaluator; a.values = new[] { PropertyValuesHolder.OfObject("", evaluator, v) }; return a; }
        public static ValueAnimator OfPropertyValuesHolder(params PropertyValuesHolder[] v) => new ValueAnimator { values = v };
        public virtual void SetIntValues(params int[] v) => values = new[] { PropertyValuesHolder.OfInt("", v) };
        public virtual void SetFloatValues(params float[] v) => values = new[] { PropertyValuesHolder.OfFloat("", v) };
        public new ValueAnimator SetDuration(long duration) { Duration = duration; return this; }
        public override void Start() { Advance(0f); base.Start(); }
        protected override void Advance(float fraction)
        {
            AnimatedFraction = fraction;
            OnValuesAt(fraction);
            foreach (var l in updateListeners.ToArray()) l.OnAnimationUpdate(this);
            Update?.Invoke(this, new AnimatorUpdateEventArgs(this));
        }
        protected virtual void OnValuesAt(float fraction) { }
        /// <summary>
        /// This runs forward again to the end values, whereas Android plays the animation backwards
        /// to its start values.
        /// </summary>
        public void Reverse() => Start();
        public interface IAnimatorUpdateListener : IJavaObject { void OnAnimationUpdate(ValueAnimator animation); }
        public class AnimatorUpdateEventArgs : EventArgs { public AnimatorUpdateEventArgs(ValueAnimator animation) { Animation = animation; } public ValueAnimator Animation { get; } }
    }
    public enum ValueAnimatorRepeatMode { Restart = 1, Reverse = 2 }

    public sealed class ObjectAnimator : ValueAnimator
    {
        Java.Lang.Object target;
        public Java.Lang.Object Target => target;
        public override void SetTarget(Java.Lang.Object t) => target = t;
        public string PropertyName => values.Length > 0 ? values[0].PropertyName : null;
        public static ObjectAnimator OfFloat(Java.Lang.Object target, string propertyName, params float[] v) => new ObjectAnimator { target = target, values = new[] { PropertyValuesHolder.OfFloat(propertyName, v) } };
        public static ObjectAnimator OfInt(Java.Lang.Object target, string propertyName, params int[] v) => new ObjectAnimator { target = target, values = new[] { PropertyValuesHolder.OfInt(propertyName, v) } };
        public static ObjectAnimator OfPropertyValuesHolder(Java.Lang.Object target, params PropertyValuesHolder[] v) => new ObjectAnimator { target = target, values = v };
        public static ObjectAnimator OfObject(Java.Lang.Object target, string propertyName, ITypeEvaluator evaluator, params Java.Lang.Object[] v) => new ObjectAnimator { target = target, values = new[] { PropertyValuesHolder.OfObject(propertyName, evaluator, v) } };
        public new ObjectAnimator SetDuration(long duration) { Duration = duration; return this; }
        // sets the named property of the target (a setter SetXxx(value) or a property Xxx)
        protected override void OnValuesAt(float fraction)
        {
            if (target == null) return;
            foreach (var h in values)
            {
                var v = h.ValueAt(fraction, null);
                if (v == null || string.IsNullOrEmpty(h.PropertyName)) continue;
                string name = char.ToUpperInvariant(h.PropertyName[0]) + h.PropertyName.Substring(1);
                object arg = v is Java.Lang.Integer i ? i.IntValue() : v is Java.Lang.Float f ? f.Value : (object)v;
                var t = target.GetType();
                var m = t.GetMethod("Set" + name, new[] { arg.GetType() });
                if (m != null) { m.Invoke(target, new[] { arg }); continue; }
                var p = t.GetProperty(name);
                if (p != null && p.CanWrite && p.PropertyType.IsAssignableFrom(arg.GetType())) p.SetValue(target, arg);
            }
        }
    }
    public class PropertyValuesHolder : Java.Lang.Object
    {
        int[] ints; float[] floats; Java.Lang.Object[] objects; ITypeEvaluator evaluator;
        public string PropertyName { get; set; }
        public static PropertyValuesHolder OfInt(string propertyName, params int[] values) => new PropertyValuesHolder { PropertyName = propertyName, ints = values };
        public static PropertyValuesHolder OfFloat(string propertyName, params float[] values) => new PropertyValuesHolder { PropertyName = propertyName, floats = values };
        public static PropertyValuesHolder OfObject(string propertyName, ITypeEvaluator evaluator, params Java.Lang.Object[] values) => new PropertyValuesHolder { PropertyName = propertyName, objects = values, evaluator = evaluator };
        internal Java.Lang.Object ValueAt(float fraction, ITypeEvaluator eval)
        {
            eval ??= evaluator;
            if (ints != null && ints.Length > 0)
            {
                if (eval != null) return ints.Length == 1 ? ints[0] : eval.Evaluate(fraction, ints[0], ints[ints.Length - 1]);
                return fraction >= 1f ? ints[ints.Length - 1] : ints[0] + (int)((ints[ints.Length - 1] - ints[0]) * fraction);
            }
            if (floats != null && floats.Length > 0) return new Java.Lang.Float(fraction >= 1f ? floats[floats.Length - 1] : floats[0] + (floats[floats.Length - 1] - floats[0]) * fraction);
            if (objects != null && objects.Length > 0) return objects.Length == 1 || eval == null ? objects[fraction >= 1f ? objects.Length - 1 : 0] : eval.Evaluate(fraction, objects[0], objects[objects.Length - 1]);
            return null;
        }
    }

    public sealed class AnimatorSet : Animator
    {
        readonly List<Animator> children = new List<Animator>();
        public IList<Animator> ChildAnimations => children;
        public void PlayTogether(params Animator[] items) { children.AddRange(items); }
        public void PlayTogether(ICollection<Animator> items) { children.AddRange(items); }
        /// <summary>
        /// The children are only collected. Start launches them all at once, whereas Android plays
        /// them one after another.
        /// </summary>
        public void PlaySequentially(params Animator[] items) { children.AddRange(items); }
        public new AnimatorSet SetDuration(long duration) { Duration = duration; foreach (var c in children) c.SetDuration(duration); return this; }
        public override void SetInterpolator(ITimeInterpolator value) { base.SetInterpolator(value); foreach (var c in children) c.SetInterpolator(value); }
        protected override void Advance(float fraction) { }
        public override void Start() { foreach (var c in children) c.Start(); base.Start(); }
        public override void Cancel() { foreach (var c in children) c.Cancel(); base.Cancel(); }
        public override void End() { foreach (var c in children) c.End(); base.End(); }
    }

    public class ArgbEvaluator : Java.Lang.Object, ITypeEvaluator
    {
        public Java.Lang.Object Evaluate(float fraction, Java.Lang.Object startValue, Java.Lang.Object endValue)
        {
            int s = ((Java.Lang.Number)startValue).IntValue(), e = ((Java.Lang.Number)endValue).IntValue();
            int Mix(int shift) => (int)(((s >> shift) & 255) + ((((e >> shift) & 255) - ((s >> shift) & 255)) * fraction)) << shift;
            return Mix(24) | Mix(16) | Mix(8) | Mix(0);
        }
    }
    public class IntEvaluator : Java.Lang.Object, ITypeEvaluator
    {
        public Java.Lang.Object Evaluate(float fraction, Java.Lang.Object startValue, Java.Lang.Object endValue)
        {
            int s = ((Java.Lang.Number)startValue).IntValue(), e = ((Java.Lang.Number)endValue).IntValue();
            return (int)(s + fraction * (e - s));
        }
    }
    // a circular reveal: runs like any animator (ends at once)
    internal sealed class RevealAnimator : Animator { }
    /// <summary>
    /// Enabling a transition type does nothing here, unlike Android, where the layout then animates
    /// changes of that type.
    /// </summary>
    public class LayoutTransition : Java.Lang.Object { public void EnableTransitionType(LayoutTransitionType transitionType) { } }
    public enum LayoutTransitionType { ChangeAppearing = 0, ChangeDisappearing = 1, Appearing = 2, Disappearing = 3, Changing = 4 }
}

namespace Android.Views
{
    public static class ViewAnimationUtils
    {
        /// <summary>
        /// The view, center and radii are ignored, so nothing is clipped. Android animates a
        /// circular clip of the view.
        /// </summary>
        public static Android.Animation.Animator CreateCircularReveal(View view, int centerX, int centerY, float startRadius, float endRadius) => new Android.Animation.RevealAnimator();
    }
}

namespace Android.Views.Animations
{
    public interface IInterpolator : Android.Animation.ITimeInterpolator { }
    /// <summary>
    /// Every interpolator below returns its input unchanged, and factor or tension arguments are
    /// ignored, whereas Android's accelerate, overshoot and bounce interpolators bend the curve.
    /// </summary>
    public class BaseInterpolator : Java.Lang.Object, IInterpolator { public virtual float GetInterpolation(float input) => input; }
    public class LinearInterpolator : BaseInterpolator { }
    public class AccelerateInterpolator : BaseInterpolator { public AccelerateInterpolator() { } public AccelerateInterpolator(float factor) { } }
    public class DecelerateInterpolator : BaseInterpolator { public DecelerateInterpolator() { } public DecelerateInterpolator(float factor) { } }
    public class AccelerateDecelerateInterpolator : BaseInterpolator { }
    public class OvershootInterpolator : BaseInterpolator { public OvershootInterpolator() { } public OvershootInterpolator(float tension) { } }
    public class BounceInterpolator : BaseInterpolator { }

    public enum Dimension { Absolute = 0, RelativeToSelf = 1, RelativeToParent = 2 }
    [Flags] public enum ZAdjustment { Normal = 0, Top = 1, Bottom = -1 }

    public abstract class Animation : Java.Lang.Object
    {
        protected Animation() { }
        protected Animation(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public const int Infinite = -1;
        public long Duration { get; set; }
        public long StartOffset { get; set; }
        public bool FillAfter { get; set; }
        public bool FillBefore { get; set; } = true;
        public bool FillEnabled { get; set; }
        public int RepeatCount { get; set; }
        public RepeatMode RepeatMode { get; set; } = RepeatMode.Restart;
        public IInterpolator Interpolator { get; set; }
        public bool HasStarted { get; private set; }
        public bool HasEnded { get; private set; }
        public event EventHandler<AnimationStartEventArgs> AnimationStart;
        public event EventHandler<AnimationEndEventArgs> AnimationEnd;
        public event EventHandler<AnimationRepeatEventArgs> AnimationRepeat;
        IAnimationListener listener;
        public void SetAnimationListener(IAnimationListener l) => listener = l;
        /// <summary>
        /// The resource id is ignored and the interpolator is left as it was; Android loads and
        /// sets it.
        /// </summary>
        public void SetInterpolator(Context context, int resID) { }
        public void SetInterpolator(IInterpolator i) => Interpolator = i;
        public virtual void Initialize(int width, int height, int parentWidth, int parentHeight) { }
        /// <summary>
        /// Both do nothing here; only RunOn runs the animation. In Android they mark it to begin on
        /// the next frame, or to begin now.
        /// </summary>
        public void Start() { }
        public void StartNow() { }
        public void Reset() { HasStarted = HasEnded = false; }
        protected virtual void ApplyTransformation(float interpolatedTime, Transformation t) { }
        // a view started this animation: it runs to its end on the UI queue
        internal void RunOn(View view)
        {
            HasStarted = true; HasEnded = false;
            listener?.OnAnimationStart(this);
            AnimationStart?.Invoke(this, new AnimationStartEventArgs(this));
            DeviceHost.Post(() => { if (!HasEnded) Finish(); }, 0);
        }
        void Finish()
        {
            HasEnded = true;
            ApplyTransformation(1f, new Transformation());
            listener?.OnAnimationEnd(this);
            AnimationEnd?.Invoke(this, new AnimationEndEventArgs(this));
        }
        public void Cancel() { if (HasStarted && !HasEnded) Finish(); }
        public interface IAnimationListener : IJavaObject
        {
            void OnAnimationEnd(Animation animation);
            void OnAnimationRepeat(Animation animation);
            void OnAnimationStart(Animation animation);
        }
        public class AnimationStartEventArgs : EventArgs { public AnimationStartEventArgs(Animation animation) { Animation = animation; } public Animation Animation { get; } }
        public class AnimationEndEventArgs : EventArgs { public AnimationEndEventArgs(Animation animation) { Animation = animation; } public Animation Animation { get; } }
        public class AnimationRepeatEventArgs : EventArgs { public AnimationRepeatEventArgs(Animation animation) { Animation = animation; } public Animation Animation { get; } }
    }
    public enum RepeatMode { Restart = 1, Reverse = 2 }
    public class Transformation : Java.Lang.Object { public float Alpha { get; set; } = 1f; }
    public class AlphaAnimation : Animation
    {
        /// <summary>
        /// The alpha values are only stored. ApplyTransformation is not overridden, so the view's
        /// alpha never changes, unlike Android.
        /// </summary>
        public AlphaAnimation(float fromAlpha, float toAlpha) { FromAlpha = fromAlpha; ToAlpha = toAlpha; }
        public float FromAlpha { get; }
        public float ToAlpha { get; }
    }
    public class ScaleAnimation : Animation
    {
        public ScaleAnimation(float fromX, float toX, float fromY, float toY) { }
        public ScaleAnimation(float fromX, float toX, float fromY, float toY, float pivotX, float pivotY) { }
        public ScaleAnimation(float fromX, float toX, float fromY, float toY, Dimension pivotXType, float pivotXValue, Dimension pivotYType, float pivotYValue) { }
    }
    public class TranslateAnimation : Animation
    {
        public TranslateAnimation(float fromXDelta, float toXDelta, float fromYDelta, float toYDelta) { }
        public TranslateAnimation(Dimension fromXType, float fromXValue, Dimension toXType, float toXValue, Dimension fromYType, float fromYValue, Dimension toYType, float toYValue) { }
    }
    public class RotateAnimation : Animation
    {
        public RotateAnimation(float fromDegrees, float toDegrees) { }
        public RotateAnimation(float fromDegrees, float toDegrees, Dimension pivotXType, float pivotXValue, Dimension pivotYType, float pivotYValue) { }
    }
    public class AnimationSet : Animation
    {
        readonly List<Animation> animations = new List<Animation>();
        /// <summary>
        /// The children are neither run nor transformed when the set runs, and shareInterpolator is
        /// ignored. Android runs every child together with the set.
        /// </summary>
        public AnimationSet(bool shareInterpolator) { }
        public void AddAnimation(Animation a) => animations.Add(a);
        public IList<Animation> Animations => animations;
    }
    public static class AnimationUtils
    {
        // the device may build animations from res/anim; by default a plain one that ends at once
        public static Func<Context, int, Animation> Loader = (context, id) => new AlphaAnimation(1f, 1f);
        public static Animation LoadAnimation(Context context, int id) => Loader(context, id);
        /// <summary>
        /// Any id gives a linear interpolator here; Android loads the interpolator from the
        /// resource.
        /// </summary>
        public static IInterpolator LoadInterpolator(Context context, int id) => new LinearInterpolator();
        public static long CurrentAnimationTimeMillis() => Java.Lang.JavaSystem.CurrentTimeMillis();
    }
    public class LayoutAnimationController : Java.Lang.Object { public LayoutAnimationController(Animation animation) { } }
}
