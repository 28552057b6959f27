namespace FWupdater.Model
{
    class UpdateResult
    {
        public int PreviousVersion { get; set; }

        public int CurrentVersion { get; set; }

        /// <summary>
        /// Set by the update routine when the same controller reconnects.
        /// </summary>
        public bool Recconected { get; set; }

        public Error Error { get; set; }
    }
}
