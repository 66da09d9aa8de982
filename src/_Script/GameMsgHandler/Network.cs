
// ChatMessage.cs names this namespace; nothing in it is used
namespace Network
{
}
