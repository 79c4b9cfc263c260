namespace org.renlarex.utility
{
    using BitFactory.Logging;

    /// <summary>
    /// General helpers of the use cases; this use case only builds it.
    /// </summary>
    public class Utils
    {
        /// <summary>Initializes a new instance of the <see cref="Utils"/> class.</summary>
        public Utils(Logger logger)
        {
        }
    }
}
