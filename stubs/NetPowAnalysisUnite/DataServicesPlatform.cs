// Stand-in for the NetPowAnalysisUnite statistics library, which is not served: EasyPay names the
// type and none of its members.
namespace NetPowAnalysisUnite
{
    public enum DataServicesPlatform
    {
    }
}
