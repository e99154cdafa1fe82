// Stand-in for the serial-key licence library (PG.SerialKeyMaker.Utility.API): the machine code
// is computed from this machine, and no key is ever accepted, so the licence check stays in force.
using System;

namespace PG.SerialKeyMaker.Utility.API
{
    public class classLicense
    {
        public classLicense(string privateKey, string publicKey)
        {
        }

        /// <summary>
        /// A positive code that stays the same on this machine: a hash of its name and processor count.
        /// </summary>
        public int LocalMachineCode
        {
            get
            {
                uint hash = 2166136261;
                foreach (char c in Environment.MachineName.ToUpperInvariant() + "/" + Environment.ProcessorCount)
                {
                    hash = (hash ^ c) * 16777619;
                }
                return (int)(hash % 99999) + 1;
            }
        }

        /// <summary>
        /// Refuses every key: the result is never currently valid.
        /// </summary>
        public ValidatedKey ValidateKey(string key)
        {
            return new ValidatedKey();
        }

        /// <summary>
        /// Refuses every key for any machine code: the result is never currently valid.
        /// </summary>
        public ValidatedKey ValidateKey(string key, int machineCode)
        {
            return new ValidatedKey();
        }
    }

    public class ValidatedKey
    {
        public bool IsCurrentlyValid { get { return false; } }
        public bool Expires { get { return false; } }
        public bool Feature1 { get { return false; } }
        public bool Feature2 { get { return false; } }
        public bool Feature3 { get { return false; } }
        public bool Feature4 { get { return false; } }
        public bool Feature5 { get { return false; } }
    }
}
