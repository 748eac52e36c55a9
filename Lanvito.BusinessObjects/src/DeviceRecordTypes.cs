/*
 * Numbers the kinds of device record with explicit integer values from 0 through 9.
 */
namespace Lanvito.BusinessObjects
{
    public enum DeviceRecordTypes : int
    {
        CycleStart = 0,
        CycleEnd = 1,
        LogRecord = 2,
        ScopeID = 3,
        OperatorID = 4,
        PatientID = 5,
        PhysicianID = 6,
        CycleCount = 7,
        DisinfectantCycleCount = 8,
        SSGRatio = 9,
    }
}
