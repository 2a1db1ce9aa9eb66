/*
 * Contract for account back ends. The results of each login, guest or registration request come
 * back through the IAccountClient given to SetClient.
 */
using System;
using com.brabenor.socket;


namespace com.brabenor.account
{
    public interface IAccountServer
    {

        void SetClient(IAccountClient client);

        void OnConnect(SocketEvent evt);

        void Destroy();

        void RequestLoginThird(string token,String suggest_nick);

        void RequestLoginAccount(Account account);

        void RequestLoginGuest(Account account);

        void RequestRegist(Account account);
    }
}
