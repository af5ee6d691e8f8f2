// Stand-in for I2.Loc.ILocalizationParamsManager: a source of {[NAME]} values.
namespace I2.Loc
{
    public interface ILocalizationParamsManager
    {
        string GetParameterValue(string Param);
    }
}
