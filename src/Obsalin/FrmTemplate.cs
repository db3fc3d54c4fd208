/*
 * The frame the host shows for one account: titled with the account's code, it holds the work form,
 * which fills it.
 */
using System.Windows.Forms;

namespace Obsalin
{
    public class FrmTemplate : Form
    {
        public FrmTemplate(Account account, object frmMenu, FrmMuabanNet frmPlugin)
        {
            this.Text = account.Code;
            this.Size = frmPlugin.Size;
            frmPlugin.TopLevel = false;
            frmPlugin.FormBorderStyle = FormBorderStyle.None;
            frmPlugin.Dock = DockStyle.Fill;
            this.Controls.Add(frmPlugin);
            frmPlugin.Show();
        }
    }
}
