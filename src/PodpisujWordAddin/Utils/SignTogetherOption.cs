namespace PodpisujWordAddin {
    /// <summary>
    /// Represents a SignTogetherOption.
    /// </summary>
    public enum SignTogetherOption {
        
        /// <summary>
        /// True is 0 and False is 1, the reverse of a bool cast.
        /// </summary>
        True = 0,
        
        False = 1,
        
        Reuse = 2,
    }
}
