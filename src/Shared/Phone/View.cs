/*
 * Wraps one native UIView and keeps every position and size only in its Frame. The integer getters
 * cast the nfloat values, so a width of 307.6 reads as 307. TouchEvent hands a phase and point to
 * TouchAction, if one is set. ViewGroup.AddChidren raises IsCanInitView.
 */
using System;
using CoreGraphics;
using UIKit;

namespace Shared
{
    public class View
    {
        /// <summary>
        /// 原生的控件
        /// </summary>
        internal UIView uiView = new UIView();

        /// <summary>
        /// 父控件加入的原生控件
        /// </summary>
        public UIView RealView => uiView;

        /// <summary>
        /// 是否已加入父控件
        /// </summary>
        public bool IsCanInitView { get; internal set; }

        public Action<View, EventActions, CGPoint> TouchAction;

        public void TouchEvent(EventActions eventAction, CGPoint point)
        {
            TouchAction?.Invoke(this, eventAction, point);
        }

        public virtual int X
        {
            // Frame is a struct, so with copies it and changes one field, and the whole rectangle
            // is assigned back; only a new Frame reaches the view.
            set => RealView.Frame = RealView.Frame with { X = value };
            get => (int)RealView.Frame.X;
        }

        public virtual int Y
        {
            set => RealView.Frame = RealView.Frame with { Y = value };
            get => (int)RealView.Frame.Y;
        }

        public virtual int Width
        {
            set => RealView.Frame = RealView.Frame with { Width = value };
            get => (int)RealView.Frame.Width;
        }

        public virtual int Height
        {
            set => RealView.Frame = RealView.Frame with { Height = value };
            get => (int)RealView.Frame.Height;
        }
    }
}
