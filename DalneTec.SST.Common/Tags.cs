/*
 * Delegate shapes for tag change notifications and for typed tag reads and writes.
 */
namespace DalneTec.SST.Common
{
    public delegate void ObservedTagDataChangedDelegate(string id, string value);
    public delegate ReadType TagDataReadDelegate<ReadType>();
    public delegate void TagDataWriteDelegate<WriteType>(WriteType value);
}
