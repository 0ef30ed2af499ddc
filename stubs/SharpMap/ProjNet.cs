// Stand-in for the old ProjNet (GeoAPI-era) factories that LordaLia.Map.GartaRa calls; not the library. It hands the WKT parsing and
// the transforms on to the ProjNET 2.0.0 package (aliased ProjNet2) and wraps them in the GeoAPI interfaces.
extern alias ProjNet2;

using System.Text;
using GeoAPI.CoordinateSystems;
using GeoAPI.CoordinateSystems.Transformations;
using GeoAPI.Geometries;
using Pn = ProjNet2::ProjNet.CoordinateSystems;
using PnT = ProjNet2::ProjNet.CoordinateSystems.Transformations;

namespace ProjNet.CoordinateSystems
{
    public class CoordinateSystemFactory
    {
        private readonly Pn.CoordinateSystemFactory _factory = new Pn.CoordinateSystemFactory();

        public CoordinateSystemFactory() { }

        /// <summary>The encoding is kept for the callers' sake; WKT text is parsed as given.</summary>
        public CoordinateSystemFactory(Encoding encoding) { }

        public ICoordinateSystem CreateFromWkt(string wkt) => new ProjNetCoordinateSystem(_factory.CreateFromWkt(wkt));
    }

    internal sealed class ProjNetCoordinateSystem : ICoordinateSystem
    {
        public ProjNetCoordinateSystem(Pn.CoordinateSystem system) { System = system; }
        public Pn.CoordinateSystem System { get; }
    }
}

namespace ProjNet.CoordinateSystems.Transformations
{
    public class CoordinateTransformationFactory
    {
        public ICoordinateTransformation CreateFromCoordinateSystems(ICoordinateSystem source, ICoordinateSystem target) =>
            new ProjNetTransformation((ProjNetCoordinateSystem)source, (ProjNetCoordinateSystem)target);
    }

    internal sealed class ProjNetTransformation : ICoordinateTransformation, IMathTransform
    {
        private readonly ProjNetCoordinateSystem _source;
        private readonly ProjNetCoordinateSystem _target;
        private readonly PnT.MathTransform _math;
        private ProjNetTransformation _reverse;

        public ProjNetTransformation(ProjNetCoordinateSystem source, ProjNetCoordinateSystem target)
        {
            _source = source;
            _target = target;
            _math = new PnT.CoordinateTransformationFactory().CreateFromCoordinateSystems(source.System, target.System).MathTransform;
        }

        public IMathTransform MathTransform => this;

        public Coordinate Transform(Coordinate coordinate)
        {
            var (x, y) = _math.Transform(coordinate.X, coordinate.Y);
            return new Coordinate(x, y);
        }

        /// <summary>The transformation the other way round.</summary>
        public ProjNetTransformation Reverse() => _reverse ?? (_reverse = new ProjNetTransformation(_target, _source));
    }
}
