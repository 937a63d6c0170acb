/*
 * GameEvent subclass that hands listeners a reference to a LiveDataService.
 */
using IXRORA.Utilities;

namespace IXRORA.Services.Events {
    public class LiveDataUpdatedEvent : GameEvent {
        public LiveDataService service;
    }
}
