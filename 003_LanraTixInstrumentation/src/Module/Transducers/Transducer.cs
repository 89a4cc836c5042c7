using System;

using LanraTix.Framework;
using LanraTix.Instrumentation.Module;
using LanraTix.Instrumentation.Module.Alarm;
using LanraTix.Instrumentation.Module.Analysis;
using LanraTix.Instrumentation.Module.Sensor;

namespace LanraTix.Instrumentation.Module.Transducers
{
    public delegate void TransducerDelegate(Transducer transducer);

    public delegate void TransducerChangedDelegate(Transducer transducer, TransducerChangedItem transducerChangedItem);

    /// <summary>
    /// The Reset members name actions rather than properties, but they travel through the same
    /// change notice.
    /// </summary>
    public enum TransducerChangedItem
    {
        ID,
        Name,
        Group,
        Description,
        MeasurementType,
        Reference,
        Constants,
        AlarmLimit,
        WarningLimit,
        WarningThreshold,
        Range,
        Active,
        Visible,
        CalclateRateOfChange,
        Expression,
        ExpressionStatus,
        ExpressionValid,
        ResetAll,
        ResetMissingFbg,
        ResetAlarm,
        ResetWarning
    }
}
