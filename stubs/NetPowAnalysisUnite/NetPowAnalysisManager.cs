// Stand-in for the NetPowAnalysisUnite statistics library, which is not served: it writes the
// events that EasyPay reports to the trace.
using System.Diagnostics;

namespace NetPowAnalysisUnite
{
    public static class NetPowAnalysisManager
    {
        public static void NotifyVipChanged(bool isVip)
        {
            Trace.WriteLine($"NetPowAnalysis: VipChanged {isVip}");
        }
    }
}
