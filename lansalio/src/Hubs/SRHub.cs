/*
 * Defines a SignalR hub, mapped at /SRHub, with no client-callable methods; it only writes each
 * connection id to the console on connect and on disconnect, then defers to the base class.
 */
using Microsoft.AspNetCore.SignalR;

namespace lansalio.Hubs;

public class SRHub : Hub
{
    public override async Task OnConnectedAsync()
    {
        Console.WriteLine($"Connected: {Context.ConnectionId}");
        await base.OnConnectedAsync();
    }

    public override async Task OnDisconnectedAsync(Exception? exception)
    {
        Console.WriteLine($"Disconnected: {Context.ConnectionId}");
        await base.OnDisconnectedAsync(exception);
    }
}
