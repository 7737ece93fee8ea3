using AppCRM.Properties;
using SocketIOClient;

namespace AppCRM.Class
{
    /// <summary>
    /// The socket.io connection that pushes CRM notifications. It connects to the SocketURL
    /// setting when created; without a server the program runs on with no notifications.
    /// </summary>
    public class ConnectSocket
    {
        public SocketIO WIO { get; set; }

        public ConnectSocket()
        {
            WIO = new SocketIO(Settings.Default.SocketURL);
            WIO.ConnectAsync();
        }

        public void LoginSuccess(int userId, int companyId, string appName)
        {
            WIO.EmitAsync("LoginSuccess", userId, companyId, appName);
        }

        public void UserDisconnect(string userId)
        {
            WIO.EmitAsync("UserDisconnect", userId);
        }
    }
}
