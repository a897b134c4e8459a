namespace Batch.Internal
{

    /// <summary>
    /// The base of every module
    /// </summary>
    public abstract class ModuleBase
    {

        /// <summary>
        /// Bridge to native code
        /// </summary>
        protected Bridge bridge;

        /// <summary>
        /// Initialize module
        /// </summary>
        /// <param name="_bridge">Bridge to native code</param>
        public ModuleBase(Bridge _bridge)
        {
            // Subclasses reach native code only through this bridge, which is stored exactly as
            // given.
            bridge = _bridge;
        }
    }
}
