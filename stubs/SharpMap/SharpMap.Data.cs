// Stand-in for SharpMap.Data and SharpMap.Data.Providers as the map projects use them; not the library.
// Feature rows are DataRows with a geometry; the in-memory provider answers box queries for real, and the shapefile
// provider hands the reading of .shp/.dbf on to NetTopologySuite.IO.Esri.Shapefile 1.2.0 (aliased Nts2).
extern alias Nts2;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using GeoAPI.Geometries;
using NetTopologySuite.Geometries;
using Esri = Nts2::NetTopologySuite.IO.Esri;
using NtsGeom = Nts2::NetTopologySuite.Geometries;

namespace SharpMap.Data
{
    public class FeatureDataRow : DataRow
    {
        protected internal FeatureDataRow(DataRowBuilder builder) : base(builder) { }

        public IGeometry Geometry { get; set; }

        public new FeatureDataTable Table => (FeatureDataTable)base.Table;
    }

    public class FeatureDataTable : DataTable, IEnumerable
    {
        public int Count => Rows.Count;

        public new FeatureDataRow NewRow() => (FeatureDataRow)base.NewRow();

        public void AddRow(FeatureDataRow row) => Rows.Add(row);

        /// <summary>An empty table with the same columns.</summary>
        public new FeatureDataTable Clone() => (FeatureDataTable)base.Clone();

        public IEnumerator GetEnumerator() => Rows.GetEnumerator();

        protected override DataTable CreateInstance() => new FeatureDataTable();

        protected override Type GetRowType() => typeof(FeatureDataRow);

        protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new FeatureDataRow(builder);
    }

    public class FeatureDataSet
    {
        /// <summary>
        /// A plain list of tables here, not a DataSet as SharpMap's FeatureDataSet is.
        /// </summary>
        public List<FeatureDataTable> Tables { get; } = new List<FeatureDataTable>();
    }
}

namespace SharpMap.Data.Providers
{
    using SharpMap.Data;

    /// <summary>Features in data coordinates; ids are row numbers.</summary>
    public interface IProvider
    {
        Collection<uint> GetObjectIDsInView(Envelope box);
        FeatureDataRow GetFeature(uint rowId);
        /// <summary>The envelope of all features; the null envelope when there are none.</summary>
        Envelope GetExtents();
        /// <summary>Adds to the set a table of copies of the features whose envelope meets the box.</summary>
        void ExecuteIntersectionQuery(Envelope box, FeatureDataSet ds);
    }

    public interface IFileBasedProvider : IProvider
    {
        string Filename { get; }
    }

    /// <summary>Features held in a FeatureDataTable; rows deleted but not yet accepted, or without geometry, are skipped.</summary>
    public class GeometryFeatureProvider : IProvider
    {
        public GeometryFeatureProvider(FeatureDataTable features)
        {
            Features = features;
        }

        public FeatureDataTable Features { get; }

        private IEnumerable<(uint Id, FeatureDataRow Row)> LiveRows()
        {
            for (var i = 0; i < Features.Rows.Count; i++)
            {
                var row = (FeatureDataRow)Features.Rows[i];
                if (row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached && row.Geometry != null)
                    yield return ((uint)i, row);
            }
        }

        public Collection<uint> GetObjectIDsInView(Envelope box) =>
            new Collection<uint>(LiveRows().Where(r => box.Intersects(r.Row.Geometry.EnvelopeInternal)).Select(r => r.Id).ToList());

        public FeatureDataRow GetFeature(uint rowId) => (FeatureDataRow)Features.Rows[(int)rowId];

        public Envelope GetExtents()
        {
            var extents = new Envelope();
            foreach (var (_, row) in LiveRows())
                extents.ExpandToInclude(row.Geometry.EnvelopeInternal);
            return extents;
        }

        public void ExecuteIntersectionQuery(Envelope box, FeatureDataSet ds)
        {
            var table = Features.Clone();
            foreach (var (_, row) in LiveRows().Where(r => box.Intersects(r.Row.Geometry.EnvelopeInternal)))
            {
                var copy = table.NewRow();
                copy.ItemArray = row.ItemArray;
                copy.Geometry = row.Geometry;
                table.AddRow(copy);
            }
            ds.Tables.Add(table);
        }
    }

    /// <summary>
    /// An Esri shapefile read whole into memory: one row per record, the .dbf fields as columns, the shape as geometry
    /// (points, lines, multi-lines, polygons). Read from the file, or from .shp/.dbf streams (e.g. out of a FileStorage
    /// container) with the name they came under.
    /// </summary>
    public class ShapeFile : IFileBasedProvider
    {
        private readonly GeometryFeatureProvider _features;

        public ShapeFile(string filename)
            : this(filename, Esri.Shapefile.OpenRead(filename, new Esri.Shapefiles.Readers.ShapefileReaderOptions()))
        {
        }

        public ShapeFile(string filename, Stream shpStream, Stream dbfStream, Encoding encoding = null)
            : this(filename, Esri.Shapefile.OpenRead(shpStream, dbfStream, new Esri.Shapefiles.Readers.ShapefileReaderOptions { Encoding = encoding }))
        {
        }

        /// <summary>
        /// The whole file is read into the table at construction and the reader closed, so no Open
        /// or Close call applies. SharpMap's ShapeFile keeps the .shp and .dbf files open between
        /// its Open and Close calls and reads records from them per query.
        /// </summary>
        private ShapeFile(string filename, Esri.Shapefiles.Readers.ShapefileReader reader)
        {
            Filename = filename;
            var table = new FeatureDataTable { TableName = Path.GetFileNameWithoutExtension(filename) };
            using (reader)
            {
                foreach (var field in reader.Fields)
                    table.Columns.Add(field.Name, ColumnType(field));
                while (reader.Read(out var deleted))
                {
                    if (deleted)
                        continue;
                    var row = table.NewRow();
                    for (var i = 0; i < reader.Fields.Count; i++)
                        row[i] = reader.Fields[i].Value ?? DBNull.Value;
                    row.Geometry = ToGeometry(reader.Geometry);
                    table.AddRow(row);
                }
            }
            table.AcceptChanges();
            _features = new GeometryFeatureProvider(table);
        }

        public string Filename { get; }

        public Collection<uint> GetObjectIDsInView(Envelope box) => _features.GetObjectIDsInView(box);
        public FeatureDataRow GetFeature(uint rowId) => _features.GetFeature(rowId);
        public Envelope GetExtents() => _features.GetExtents();
        public void ExecuteIntersectionQuery(Envelope box, FeatureDataSet ds) => _features.ExecuteIntersectionQuery(box, ds);

        private static Type ColumnType(Esri.Dbf.Fields.DbfField field)
        {
            switch (field.FieldType)
            {
                case Esri.Dbf.DbfType.Numeric when field.NumericScale == 0:
                    return field.Length < 10 ? typeof(int) : typeof(long);
                case Esri.Dbf.DbfType.Numeric:
                case Esri.Dbf.DbfType.Float:
                    return typeof(double);
                case Esri.Dbf.DbfType.Date:
                    return typeof(DateTime);
                case Esri.Dbf.DbfType.Logical:
                    return typeof(bool);
                default:
                    return typeof(string);
            }
        }

        private static Coordinate[] ToCoordinates(NtsGeom.Geometry g) => g.Coordinates.Select(c => new Coordinate(c.X, c.Y)).ToArray();

        private static IGeometry ToGeometry(NtsGeom.Geometry g)
        {
            if (g == null || g.IsEmpty)
                return null;
            switch (g)
            {
                case NtsGeom.Point p:
                    return new NetTopologySuite.Geometries.Point(new Coordinate(p.X, p.Y));
                case NtsGeom.LineString l:
                    return new LineString(ToCoordinates(l));
                case NtsGeom.MultiLineString m:
                    return new MultiLineString(m.Geometries.Select(l => new LineString(ToCoordinates(l))).ToArray());
                case NtsGeom.Polygon pg:
                    return new NetTopologySuite.Geometries.Polygon(Rings(pg).ToArray());
                case NtsGeom.MultiPolygon mp:
                    return new NetTopologySuite.Geometries.Polygon(mp.Geometries.Cast<NtsGeom.Polygon>().SelectMany(Rings).ToArray());
                // Multipoint and any other shape types throw here, while SharpMap's ShapeFile also
                // reads multipoint shapes.
                default:
                    throw new NotSupportedException("Shape type " + g.GeometryType);
            }
        }

        private static IEnumerable<Coordinate[]> Rings(NtsGeom.Polygon pg) =>
            new[] { ToCoordinates(pg.ExteriorRing) }.Concat(pg.InteriorRings.Select(ToCoordinates));
    }
}
