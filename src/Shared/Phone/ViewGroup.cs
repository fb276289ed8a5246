/*
 * Keeps an ordered list of child Views and puts each child's native view into realViewGroup. That
 * is the group's own view unless a subclass sets an inner one. Adding a child marks it as placed
 * in a parent; removing it detaches the native view and drops the child from the list. Setting
 * Width or Height also stretches an inner realViewGroup over the whole group.
 */
using System.Collections.Generic;
using CoreGraphics;
using UIKit;

namespace Shared
{
    public class ViewGroup : View
    {
        /// <summary>
        /// 外层的原生控件
        /// </summary>
        internal UIView viewGroup
        {
            get => uiView;
            set => uiView = value;
        }

        UIView mRealViewGroup;
        /// <summary>
        /// 子控件加入的原生控件，子类没有设置时就是 viewGroup
        /// </summary>
        internal UIView realViewGroup
        {
            get => mRealViewGroup ?? viewGroup;
            set => mRealViewGroup = value;
        }

        internal readonly List<View> viewList = new List<View>();

        public int ChildrenCount => viewList.Count;

        public virtual void AddChidren(View view)
        {
            viewList.Add(view);
            realViewGroup.AddSubview(view.RealView);
            view.IsCanInitView = true;
        }

        internal virtual void Remove(View view)
        {
            // List.Remove drops only the first match and does nothing for a view not in the list,
            // while the native view is still detached.
            viewList.Remove(view);
            view.RealView.RemoveFromSuperview();
        }

        public virtual void RemoveAll()
        {
            // Every native view is detached first and the list is cleared afterwards, because
            // removing from viewList inside the foreach would throw.
            foreach (View view in viewList)
            {
                view.RealView.RemoveFromSuperview();
            }

            viewList.Clear();
        }

        public virtual void RemoveAt(int index)
        {
            // An index outside 0..Count-1 throws from the list indexer; going through the virtual
            // Remove lets a subclass's Remove run.
            Remove(viewList[index]);
        }

        public override int Width
        {
            set
            {
                // The frame is set before FillRealViewGroup, so that method reads the new size.
                base.Width = value;
                FillRealViewGroup();
            }
            get => base.Width;
        }

        public override int Height
        {
            set
            {
                base.Height = value;
                FillRealViewGroup();
            }
            get => base.Height;
        }

        /// <summary>
        /// 子类设置的 realViewGroup 铺满 viewGroup
        /// </summary>
        void FillRealViewGroup()
        {
            // Without an inner view, realViewGroup is the group's own view, and its frame must
            // keep the position given by X and Y, so it is left alone.
            if (realViewGroup != viewGroup)
            {
                realViewGroup.Frame = new CGRect(0, 0, Width, Height);
            }
        }
    }
}
