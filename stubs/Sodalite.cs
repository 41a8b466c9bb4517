// Stand-in for the Sodalite modding library (Sodalite.Api), which can't be had here: the wrist menu's
// buttons and the game's wrist menu. Only what the plug-in and the example call.
using System;
using System.Collections.Generic;
using FistVR;

namespace Sodalite.Api
{
    public static class WristMenuAPI
    {
        public static readonly List<WristMenuButton> Buttons = new List<WristMenuButton>();
        public static FVRWristMenu Instance;
    }

    public class WristMenuButton
    {
        public string Text;
        readonly Action<object, ButtonClickEventArgs> clickAction;

        public WristMenuButton(string text, Action<object, ButtonClickEventArgs> clickAction)
        {
            Text = text;
            this.clickAction = clickAction;
        }

        public void Press() => clickAction(this, new ButtonClickEventArgs());
    }

    public class ButtonClickEventArgs : EventArgs { }
}
