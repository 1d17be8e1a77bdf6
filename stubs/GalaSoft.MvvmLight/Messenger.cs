// Stand-in for MvvmLight's Messenger (assembly GalaSoft.MvvmLight), which no package registry serves:
// Messenger.Default registers and sends messages by token, handing on to CommunityToolkit.Mvvm's
// WeakReferenceMessenger (recipients are held weakly, as MvvmLight held them).
using System;
using CommunityToolkit.Mvvm.Messaging;

namespace GalaSoft.MvvmLight.Messaging
{
    public sealed class Messenger
    {
        public static Messenger Default { get; } = new Messenger();

        public void Register<T>(object recipient, object token, Action<T> action) where T : class
        {
            WeakReferenceMessenger.Default.Register<object, T, string>(recipient, token.ToString(), (r, message) => action(message));
        }

        public void Send<T>(T message, object token) where T : class
        {
            WeakReferenceMessenger.Default.Send(message, token.ToString());
        }
    }
}
