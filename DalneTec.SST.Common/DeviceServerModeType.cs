namespace DalneTec.SST.Common
{
    /// <summary>
    /// 定义设备服务端的模式
    /// </summary>
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.0.30319.233")]
    public enum DeviceServerModeType
    {
        /// <summary>
        /// 指示当前会话是客户端
        /// </summary>
        Master,

        /// <summary>
        /// 指示当前会话是服务端
        /// </summary>
        Slave
    };
}
