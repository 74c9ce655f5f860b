namespace Dazzle.Model {
    public interface IEventListener {
        /// <summary>
        /// Updates the state of this object with an event.
        /// </summary>
        void Update();
    }
}
