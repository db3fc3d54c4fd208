/*
 * Wraps one account's forms behind the host's plugin interface: the constructor builds the work
 * form and a template form around it, and Start, Stop and ResetCount pass straight through to that
 * work form.
 */
using System.Threading.Tasks;

namespace Obsalin
{
    public class AppPlugin : IPlugin2
    {
        public readonly Account Account;

        public readonly FrmMuabanNet FrmPlugin;
        public readonly FrmTemplate FrmTemplate;

        public AppPlugin(Account account, object frmMenu)
        {
            this.Account = account;
            this.FrmPlugin = new FrmMuabanNet(account, frmMenu);
            // The template receives the same work form instance that Start, Stop and ResetCount
            // act on.
            this.FrmTemplate = new FrmTemplate(account, frmMenu, this.FrmPlugin);
        }

        public string Name()
        {
            // The account code and id are joined by a separator that Module1.SERT produces.
            return this.Account.Code + Module1.SERT("찚", 669436983) + this.Account.Id;
        }

        public FrmTemplate PluginForm()
        {
            return this.FrmTemplate;
        }

        /// <summary>
        /// Nothing is awaited, so the work form's Start runs synchronously and the returned task is
        /// already complete.
        /// </summary>
        public async Task Start()
        {
            this.FrmPlugin.Start();
        }

        public void Stop()
        {
            this.FrmPlugin.Close();
        }

        public void ResetCount()
        {
            this.FrmPlugin.ResetCount();
        }
    }
}
