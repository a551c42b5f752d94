// Stand-in for MvvmCross.Forms (not served by any registry here): the attributes that tell the page
// presenter where a page goes.
using System;

namespace MvvmCross.Forms.Presenters.Attributes
{
    public enum TabbedPosition
    {
        Root,
        Tab
    }

    [AttributeUsage(AttributeTargets.Class)]
    public abstract class MvxPagePresentationAttribute : Attribute
    {
        public bool WrapInNavigationPage { get; set; } = true;
        public bool Animated { get; set; } = true;
    }

    public class MvxTabbedPagePresentationAttribute : MvxPagePresentationAttribute
    {
        public MvxTabbedPagePresentationAttribute()
        {
        }

        public MvxTabbedPagePresentationAttribute(TabbedPosition position)
        {
            Position = position;
        }

        public TabbedPosition Position { get; set; } = TabbedPosition.Tab;
    }

    public class MvxContentPagePresentationAttribute : MvxPagePresentationAttribute
    {
    }
}
