using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using LANNOLOR.Amelia.Shell;
using LANNOLOR.Amelia.SimulationModule.Constants;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LANNOLOR.Amelia.SimulationModule.Tests
{
    /// <summary>Helpers for driving the shell's window from a test.</summary>
    internal static class TestHelpers
    {
        /// <summary>Opens the shell window on the test's thread, as the start does.</summary>
        public static ShellForm OpenShell(string projectFilePath)
        {
            var shell = new ShellForm(projectFilePath);
            shell.Show();
            Pump(() => shell.Visible);
            return shell;
        }

        /// <summary>Runs the message loop until the condition holds; fails after the timeout.</summary>
        public static void Pump(Func<bool> condition, int timeoutMilliseconds = 15000)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(watch.ElapsedMilliseconds < timeoutMilliseconds, "Timed out waiting for the UI");
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary>Runs the message loop for the given time.</summary>
        public static void Wait(int milliseconds)
        {
            Stopwatch watch = Stopwatch.StartNew();
            Pump(() => watch.ElapsedMilliseconds >= milliseconds);
        }

        /// <summary>
        /// Runs the action, answering every message box it shows with the reply; returns the texts
        /// of those message boxes.
        /// </summary>
        public static List<string> AnswerMessageBoxes(DialogResult reply, Action action)
        {
            var texts = new List<string>();
            var answered = new HashSet<Form>();
            using (var timer = new System.Windows.Forms.Timer { Interval = 50 })
            {
                timer.Tick += (sender, e) =>
                {
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                    {
                        if (!answered.Add(box))
                            continue;
                        texts.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
                        box.DialogResult = reply;
                    }
                };
                timer.Start();
                action();
            }
            return texts;
        }

        /// <summary>Writes a project file in the engine's line format into a new folder.</summary>
        public static string WriteProject(params string[] lines)
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string file = Path.Combine(folder, "project.txt");
            File.WriteAllLines(file, lines);
            return file;
        }

        public static readonly string[] ValidProject = { "node N1", "node N2", "link L1 N1 N2 10", "boundary B1 N1" };

        public static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        /// <summary>Clicks the named item of the shell's Project menu.</summary>
        public static void ClickMenu(ShellForm shell, string name)
        {
            ((ToolStripMenuItem)shell.MainMenuStrip.Items[0]).DropDownItems[name].PerformClick();
        }

        /// <summary>The buttons of the module's run group, in order.</summary>
        public static BarButtonItem[] Buttons(ShellForm shell)
        {
            var group = (RibbonPageGroup)shell.RootWorkItem.UIExtensionSites[UIExtensionSiteNames.RunSimulationGroup].UIElement;
            return group.Items.Cast<BarButtonItem>().ToArray();
        }
    }
}
