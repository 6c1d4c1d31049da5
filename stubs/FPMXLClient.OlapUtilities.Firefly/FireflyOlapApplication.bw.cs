// Stand-in for FPMXLClient.OlapUtilities.Firefly.FireflyOlapApplication, part of a library of the product that the repository does not hold.
// A BW query opened on a Firefly connection (FireflyConnection.bw.cs): the dimensions of the model it reads.
namespace FPMXLClient.OlapUtilities.Firefly
{
    public partial class FireflyOlapApplication
    {
        public FireflyOlapApplication(string queryName, string environment, global::FPMXLClient.OlapUtilities.OlapApplication model)
            : base(queryName, environment, queryName, model.ApplicationName)
        {
            foreach (var dimension in model.GetDimensionList())
                AddDimension(dimension);
        }
    }
}
