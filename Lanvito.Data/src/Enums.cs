/*
 * Lists the cycle report attributes, numbered from zero in declaration order.
 */
namespace Lanvito.Data
{
    public class Enums
    {
        public enum CycleReportAttributes
        {
            MachineStation = 0, Date, Operator, Patient, Physician, Scope
        }

    }
}
