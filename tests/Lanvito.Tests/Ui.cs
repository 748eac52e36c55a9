using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

using Xunit;

namespace Lanvito.Tests
{
    /// <summary>
    /// Drives the reporting screens in this process: their controls by name, and the message loop.
    /// </summary>
    public static class Ui
    {
        public static T Field<T>(object Owner, string Name)
        {
            for (Type type = Owner.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(Name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (field != null) return (T)field.GetValue(Owner);
            }
            throw new ArgumentException("no field " + Name);
        }

        public static void Call(object Owner, string Name, params object[] Arguments)
        {
            Owner.GetType().GetMethod(Name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(Owner, Arguments);
        }

        /// <summary>
        /// Runs the message loop until Condition holds.
        /// </summary>
        public static void Until(Func<bool> Condition, string What, int Seconds = 15)
        {
            DateTime end = DateTime.Now.AddSeconds(Seconds);
            while (!Condition())
            {
                Assert.True(DateTime.Now < end, What);
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        /// <summary>
        /// Chooses the item shown as Text in the selector's choice number Index.
        /// </summary>
        public static void Choose(object Selector, int Index, string Text)
        {
            ComboBox box = Field<ComboBox[]>(Selector, "_choices")[Index];
            for (int i = 0; i < box.Items.Count; i++)
                if (box.Items[i].ToString() == Text) { box.SelectedIndex = i; return; }
            throw new ArgumentException("no choice " + Text);
        }
    }
}
