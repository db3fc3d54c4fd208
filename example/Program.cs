/*
 * Does the host program's part, and no more: the host that loads this plug-in can't be had here. It
 * makes an account, a menu form with Start, Stop and Reset count, and the plug-in, and shows the
 * plug-in's form.
 */
using System;
using System.Windows.Forms;
using Obsalin;

public static class Program
{
    [STAThread]
    public static void Main()
    {
        var menu = new Form { Width = 320, Height = 90 };
        var plugin = new AppPlugin(new Account { Id = 1, Code = "demo" }, menu);
        menu.Text = plugin.Name();
        var buttons = new FlowLayoutPanel { Dock = DockStyle.Fill };
        buttons.Controls.AddRange(new Control[]
        {
            new Button { Text = "Start" }, new Button { Text = "Stop" }, new Button { Text = "Reset count", AutoSize = true }
        });
        buttons.Controls[0].Click += (sender, e) => plugin.Start();
        buttons.Controls[1].Click += (sender, e) => plugin.Stop();
        buttons.Controls[2].Click += (sender, e) => plugin.ResetCount();
        menu.Controls.Add(buttons);
        plugin.PluginForm().Show();
        Application.Run(menu);
    }
}
