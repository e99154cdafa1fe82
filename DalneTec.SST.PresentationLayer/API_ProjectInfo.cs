using System;
using System.ServiceModel;
using System.ServiceModel.Dispatcher;
using System.ServiceModel.Channels;
using System.ServiceModel.Security;

namespace DalneTec.SST.PresentationLayer
{
    /// <summary>
    /// Placement information of a window.
    /// </summary>
    [Serializable]
    public struct WINDOWPLACEMENT
    {
        /// <summary>
        /// Determines the size of the structure.
        /// </summary>
        public Int32 length;

        /// <summary>
        /// Flags
        /// </summary>
        public Int32 flags;

        /// <summary>
        /// Show Command
        /// </summary>
        public Int32 showCmd;

        /// <summary>
        /// Minimum Position
        /// </summary>
        public MONITORPOINT minPosition;

        /// <summary>
        /// Maximum Position
        /// </summary>
        public MONITORPOINT maxPosition;

        /// <summary>
        /// Normal Position
        /// </summary>
        public MONITORRECT normalPosition;
    }

    /// <summary>
    /// Enum for the type of user to be defined
    /// </summary>
    public enum UserLevelEnum
    {
        /// <summary>
        /// Members take implicit values in declaration order, Operator 0 through Administrator 3,
        /// rising with access level. Inserting or reordering members shifts these numbers, so any
        /// stored level or numeric comparison between levels would then map to a different user
        /// type.
        /// </summary>
        Operator,
        Supervisor,
        PlantEngineer,
        Administrator
    }
}
