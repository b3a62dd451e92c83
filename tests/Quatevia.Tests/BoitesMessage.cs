using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Quatevia.Tests
{
    /// <summary>
    /// Runs an action and closes every message box it shows, keeping their captions: under Mono a
    /// box is a MessageBoxForm in Application.OpenForms, and a timer of this thread ticks inside its
    /// modal loop. Given a list, it also keeps their texts (the form's msgbox_text field).
    /// </summary>
    internal static class BoitesMessage
    {
        public static List<string> Fermer(Action action, List<string> textes = null)
        {
            List<string> titres = new List<string>();
            using (Timer minuterie = new Timer { Interval = 50 })
            {
                minuterie.Tick += (sender, e) =>
                {
                    foreach (Form boite in Application.OpenForms.Cast<Form>().ToList().Where(form => form.GetType().Name == "MessageBoxForm"))
                    {
                        titres.Add(boite.Text);
                        textes?.Add((string)boite.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(boite));
                        boite.Close();
                    }
                };
                minuterie.Start();
                action();
            }
            return titres;
        }
    }
}
