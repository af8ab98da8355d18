// GameController imports this namespace; it holds no types.
namespace Cyvotor_Audio
{
}
