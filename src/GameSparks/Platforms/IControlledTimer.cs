/*
 * Extends the GameSparks timer interface with an Update call that takes a tick count.
 */
using GameSparks.Core;

namespace GameSparks.Platforms
{
    public interface IControlledTimer : IGameSparksTimer
    {
        void Update(long ticks);
    }
}
