/*
 * Declares the MessageType enum, which has one member, NO_MESSAGE.
 */
namespace LanteNo
{
    public enum MessageType
    {
        NO_MESSAGE
    }
}
