// Stand-in for the add-in's licence (its key check and evaluation period are not part of these
// files and are not rebuilt): it always refuses, so the licence and evaluation checks of the callers
// stay in force. No key or setting can make it pass.
namespace Seldanix.GISquirrel.Pro.Db
{
    /// <summary>Licence state of the add-in; this stand-in holds no licence and no evaluation time.</summary>
    public sealed class Licence
    {
        public static Licence Instance { get; } = new Licence();

        private Licence()
        {
        }

        /// <summary>Whether a licence is held: never.</summary>
        public bool IsLicensed => false;

        /// <summary>Whether the evaluation period is over: always.</summary>
        public bool EvaluationTimeElapsed => true;

        /// <summary>Rows an evaluation may read: none.</summary>
        public int EvaluationLimitRecords => 0;
    }
}
