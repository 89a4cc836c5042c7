namespace LanraTix.Instrumentation.Module
{
    public delegate void ModuleDelegate(DortevikModuleBase module);

    public delegate void ModuleChangedDelegate(DortevikModuleBase module, ModuleChangedItem moduleChangedItem);

    /// <summary>
    /// Specifies the type of ENLIGHT instrument module object to create when instantiating a new <see cref="DortevikModuleBase"/> object.
    /// </summary>
    /// <seealso cref="EnlightServerBase.Install"/>
    public enum ModuleType
    {
        /// <summary>
        /// Values follow declaration order (SM125 = 0, SM130 = 1, Hyperion = 2). Reordering the
        /// members changes any stored or compared integer.
        /// </summary>
        SM125,
        SM130,
        Hyperion
    }

    public enum TriggerMode
    {
        /// <summary>
        /// Values are 0, 1 and 3. A cast from 2 gives a value that matches no member.
        /// </summary>
        Untriggered,
        SofwareTriggered,
        HarewareTriggered = 3
    }

    public enum MuxLevel
    {
        /// <summary>
        /// Values are 0, 1 and 3, so the integer is not the fan-out count, and 2 matches no member.
        /// </summary>
        OneToOne,
        OneToTwo,
        OneToFour = 3
    }

    /// <summary>
    /// Tells ModuleChangedDelegate handlers which module setting changed.
    /// </summary>
    public enum ModuleChangedItem
    {
        Scanning,
        MuxLevel,
        DataInterleave,
        WavelengthTrackingWindow,
        HardwareDataRateInHz
    }

    /// <summary>
    /// Specifies the result returned from a call to ConnectModule, EstablishConnection or
    /// InternalEstablishConnection
    /// </summary>
    public enum ModuleConnectResult : int
    {
        /// <summary>
        /// The connection was successfully established to the module.
        /// </summary>
        /// <remarks>
        /// <para>Causes the following event to be fired:</para>
        /// <para>On <see cref="DortevikModuleBase"/>: <see cref="DortevikModuleBase.ConnectionEstablished"/>.</para>
        /// </remarks>
        /// <seealso cref="DortevikModuleBase.ConnectModule"/>
        /// <seealso cref="DortevikModuleBase.EstablishConnection"/>
        /// <seealso cref="DortevikModuleBase.InternalEstablishConnection"/>
        ConnectionEstablished,

        /// <summary>
        /// Failed to connect to the module. This is a generic return value that represents an
        /// unexpected error while trying to establish a connection.
        /// </summary>
        /// <seealso cref="DortevikModuleBase.ConnectModule"/>
        /// <seealso cref="DortevikModuleBase.EstablishConnection"/>
        /// <seealso cref="DortevikModuleBase.InternalEstablishConnection"/>
        FailedToConnect,

        /// <summary>
        /// A firmware upgrade is required.
        /// </summary>
        FirmwareUpgradeRequired,

        /// <summary>
        /// The instrument module type specified when calling <see cref="EnlightServerBase.Install"/> does
        /// not match the module type returned on the connect.
        /// </summary>
        IncorrectModuleType,

        /// <summary>
        /// The module is not connected to ENLIGHT. This can be caused by any number of underlying errors  
        /// in communicating with an ENLIGHT server (e.g., serial communication, network communication, etc.).
        /// </summary>
        NotReady,

        /// <summary>
        /// ENLIGHT is already connected.
        /// </summary>
        /// <remarks>
        /// <para>Causes the following event to be fired:</para>
        /// <para>On <see cref="DortevikModuleBase"/>: <see cref="DortevikModuleBase.ConnectionEstablished"/></para>
        /// </remarks>
        /// <seealso cref="DortevikModuleBase.ConnectModule"/>
        /// <seealso cref="DortevikModuleBase.EstablishConnection"/>
        /// <seealso cref="DortevikModuleBase.InternalEstablishConnection"/>
        EnlightConnected,

        /// <summary>
        /// Firmware upgrade procedure has been cancelled.
        /// </summary>
        Cancelled,

        /// <summary>
        /// Implicitly 7. Add new members after this one so that earlier values stay fixed.
        /// </summary>
        CommunicationError
    }
}
