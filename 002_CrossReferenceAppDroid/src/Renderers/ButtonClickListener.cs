/*
 * One lazily created listener is shared by all buttons. Each click finds its renderer through the
 * view's Tag and raises the element's click; views whose Tag is not a BaseButtonRenderer are
 * ignored.
 */
using System;
using Android.Views;
using CrossReferenceApp.Controls;
using Xamarin.Forms;
using View = Android.Views.View;

namespace CrossReferenceApp.Droid.Renderers
{
    public class ButtonClickListener : Java.Lang.Object, View.IOnClickListener
    {
        public static readonly Lazy<ButtonClickListener> Instance = new Lazy<ButtonClickListener>(() => {
          return new ButtonClickListener();
        });

        public ButtonClickListener()
        {
        }

        public void OnClick(View v)
        {
            var renderer = v.Tag as BaseButtonRenderer;
            if (renderer != null)
            {
                ((ButtonBase)renderer.Element).SendClick();
            }
        }
    }
}
