/*
 * Declares the MessageChannel enum, which has one member, BROADCAST_CHANNEL.
 */
namespace LanteNo
{
    public enum MessageChannel
    {
        BROADCAST_CHANNEL
    }
}
