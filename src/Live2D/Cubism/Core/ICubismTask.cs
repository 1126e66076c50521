namespace Live2D.Cubism.Core
{
    /// <summary>
    /// Represents a Cubism task that has to be executed when appropriate.
    /// </summary>
    public interface ICubismTask
    {
        #region Public Methods

        /// <summary>
        /// Does the actual execution of the task.
        /// </summary>
        void Execute();

        #endregion
    }
}
