/*
 * Shows a consignment as a read-only tree in a property grid and marks values that differ from a
 * baseline or from a reference value. SetConsignment clones the consignment and gets session type
 * descriptors for the clone and each nested object it walks. It hides every property, then reveals
 * and labels chosen rows and adds computed "Auto" string rows. GeneralConstruct calls the
 * construct methods in a fixed order, from general data through dispatch, route and wagon groups
 * down to wagons, containers and cargoes. These methods share _pd as a scratch descriptor,
 * _firstWagon and _firstCargo as comparison baselines, and the _wagonDiff, _cntDiff and _cargoDiff
 * flags that carry difference marks up to parent rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DynamicTypeDescriptor;
using Owl.Windows.Forms;

using LordaLia.SelmeRio.Model;
using LordaLia.SelmeRio.Model.Serialization;

using PropertyDescriptor = DynamicTypeDescriptor.PropertyDescriptor;
using TypeDescriptor = DynamicTypeDescriptor.TypeDescriptor;

namespace LordaLia.SelmeRio.View.UserControls
{
    /// <summary>Свойства перевозки грузов</summary>
    public partial class ConsPropertyView : UserControl
    {
        /// <summary>
        /// Every descriptor change in this control goes through this one session object: each
        /// construct method asks it for the descriptor of the object it configures. Clearing it in
        /// SetConsignment and Dispose discards all of those changes together.
        /// </summary>
        private readonly SessionTypeDescriptor _sesTd = new SessionTypeDescriptor();
        /// <summary>
        /// The clone now on display, or null. SetConsignment compares its ConsId with the incoming
        /// one to decide whether to rebuild, so it must keep the id of the source object.
        /// </summary>
        private ConsLight _cons;

        /// <summary>
        /// Read once per consignment from the clone's dispatch. WagonConstruct uses it to choose
        /// between containers and direct cargoes, and DispatchConstruct uses it to add the
        /// container-set row.
        /// </summary>
        private DispatchBaseTypeEnum _dispType;

        /// <summary>
        /// Icon for "differs from the first item" marks. It is loaded in SetConsignment before any
        /// construct method runs, because those methods build their PropertyValueUIItem objects
        /// from it.
        /// </summary>
        private Image _difImage;
        /// <summary>
        /// Icon for attention marks: a non-default special rate, a declared cargo value, changed
        /// coefficients, via stations, manual formation plan choice, and effective values that
        /// differ from directory values.
        /// </summary>
        private Image _attImage;
        /// <summary>
        /// Descriptor of the consignment clone itself. Top-level rows are looked up on it and
        /// computed top-level rows are added to its property collection.
        /// </summary>
        private TypeDescriptor _td;
        /// <summary>
        /// Scratch descriptor shared by every construct method. Each block reassigns it before use,
        /// and a nested construct call leaves it pointing at some inner row. Any code that needs a
        /// row again after such a call must look the row up again.
        /// </summary>
        private PropertyDescriptor _pd;

        /// <summary>
        /// Full mode: when true, rows that normally appear only for non-zero, non-default or
        /// flagged values are shown as well. It is stored only when a new consignment is accepted.
        /// </summary>
        private bool _allProperties = false;

        /// <summary>
        /// Baseline wagon for every wagon and container comparison. WagonsSetConstruct sets it
        /// before the first WagonsConstruct call, so the first wagon is compared with itself and
        /// gets no marks.
        /// </summary>
        private WagonLight _firstWagon = null;
        /// <summary>
        /// Baseline cargo. CargoesConstruct assigns it to the first cargo it meets in the whole
        /// walk, and SetConsignment resets it to null.
        /// </summary>
        private CargoLight _firstCargo = null;
        /// <summary>
        /// Accumulator that any differing wagon field or a differing cargo list on a wagon sets to
        /// true. It is ORed into and never cleared inside the walk.
        /// </summary>
        private bool _wagonDiff;
        /// <summary>
        /// Per-container accumulator. ContainersConstruct clears it, ContainerConstruct and
        /// CargoesConstruct set it, and its value is copied into the per-container flag array.
        /// </summary>
        private bool _cntDiff;
        /// <summary>
        /// Per-cargo accumulator. CargoesConstruct clears it before each cargo and CargoConstruct
        /// sets it; its value is copied into that cargo's flag slot.
        /// </summary>
        private bool _cargoDiff;

        // Public ----------------------------------------------------------------------------------

        /// <summary>Свойства перевозки грузов</summary>
        public ConsPropertyView()
        {
            // The designer code creates prpGrid and the imlL image list that SetConsignment relies
            // on, so this must run before any consignment is set.
            InitializeComponent();
        }

        // Private privateConstruct ----------------------------------------------------------------

        private void ConsPropertyView_Load(object sender, EventArgs e)
        {
            // Applies the shared AppView renderer to the grid's tool strip once the control loads.
            prpGrid.ToolStripRenderer = AppView.ViewRenderer;
        }

        // Public Set ------------------------------------------------------------------------------

        /// <summary>Установить перевозку для просмотра свойств</summary>
        public void SetConsignment(ConsLight cons, bool allProperties = false)
        {
            // There are three cases: null clears everything, a consignment with a new id is
            // rebuilt, and a consignment with the shown id does nothing at all.
            if (cons != null)
            {
                // A consignment with the same ConsId as the one already shown is ignored, so a
                // changed object with an unchanged id is not redisplayed; pass null first to force
                // a rebuild.
                if (_cons == null || cons.ConsId != _cons.ConsId)
                {
                    // Clearing the session descriptors drops all attributes from the previous
                    // consignment before the new one is built.
                    _sesTd.Clear();
                    // The cargo baseline is reset here. The wagon baseline is overwritten later in
                    // WagonsSetConstruct whenever the new consignment has at least one wagon
                    // group.
                    _firstCargo = null;
                    // Both icons are fetched by their OwlImages index before GeneralConstruct.
                    // Every PropertyValueUIItem built during the walk uses one of these two
                    // images.
                    _difImage = imlL.Images[(int)OwlImages.Difference];
                    _attImage = imlL.Images[(int)OwlImages.Attention];

                    // This is stored only on a rebuild. Calling again with the same consignment
                    // and a different flag leaves the grid in its earlier mode.
                    _allProperties = allProperties;

                    // The grid works on a clone so that attributes and Auto* descriptors added per
                    // session do not touch the caller's object; the id is copied explicitly
                    // because the clone is not relied on to carry it.
                    _cons = cons.Clone();
                    _cons.ConsId = cons.ConsId;
                    // The integer base type is cast to the enum once here, so that nested
                    // construct methods can branch on _dispType without going back to the
                    // dispatch.
                    _dispType = (DispatchBaseTypeEnum)_cons.Dispatch.DispatchBaseType;

                    // This descriptor must exist before the hiding loop and before
                    // GeneralConstruct, since both change the properties it returns.
                    _td = _sesTd.GetTypeDescriptor(_cons);

                    // Every property is hidden first; each *Construct method then turns on only
                    // the rows it configures, so anything not named stays out of the grid.
                    foreach (System.ComponentModel.PropertyDescriptor pd in _td.GetProperties())
                        pd.Attributes.Add(new BrowsableAttribute(false), typeof(BrowsableAttribute));

                    // The site comes from the session descriptor so the grid resolves the dynamic
                    // attributes and state images set below.
                    prpGrid.Site = _td.GetSite();

                    // This builds the whole tree. It must finish before the grid gets the object,
                    // because the grid reads the descriptors when SelectedObject is assigned.
                    GeneralConstruct();

                    // The grid gets the clone, not the caller's instance, so every descriptor and
                    // attribute built above applies to the object actually shown.
                    prpGrid.SelectedObject = _cons;
                    // Everything starts collapsed; difference icons stay visible on the collapsed
                    // parent rows.
                    prpGrid.CollapseAllGridItems();
                }
            }
            else
            {
                // Dropping the first wagon and cargo here is what makes the next consignment's
                // comparisons start fresh.
                _sesTd.Clear();
                // Setting _cons to null means the next non-null call always rebuilds, even if it
                // has the same ConsId as before.
                _cons = null;
                _firstWagon = null;
                _firstCargo = null;
            }
        }

        /// <summary>
        /// Required callback for PropertyValueUIItem; clicking a state icon does nothing.
        /// </summary>
        private void StateImageItemClicked(ITypeDescriptorContext context, System.ComponentModel.PropertyDescriptor propDesc, PropertyValueUIItem item)
        {
        }

        /// <summary>
        /// Reveals and labels the general rows of the consignment, then hands off to the section
        /// builders. WagonsSetConstruct runs last and is the only one that sets the wagon baseline
        /// that the wagon, container and cargo comparisons read.
        /// </summary>
        private void GeneralConstruct()
        {
            // Find is called with ignoreCase set to true. If the model has no property of this
            // name, the cast yields null and the next line throws, so each name here must exist on
            // the consignment type.
            _pd = _td.GetProperties().Find("Name", true) as PropertyDescriptor;
            // Name, Description and DateCreated get the same four attributes: the general
            // category, a display name, a description, and Browsable set to true, which undoes the
            // blanket hiding.
            _pd.Attributes.Add(new CategoryAttribute(ControlMsg.Common_General), true);
            _pd.Attributes.Add(new DisplayNameAttribute(ControlMsg.Common_Name), true);
            _pd.Attributes.Add(new DescriptionAttribute(ControlMsg.ConsPropertyView_NameShort), true);
            _pd.Attributes.Add(new BrowsableAttribute(true), typeof(BrowsableAttribute));
            // A DefaultValue equal to the current value makes the grid draw the value as
            // non-default-free, i.e. not bold; the same trick is used throughout.
            _pd.Attributes.Add(new DefaultValueAttribute(_cons.Name));

            _pd = _td.GetProperties().Find("Description", true) as PropertyDescriptor;
            _pd.Attributes.Add(new CategoryAttribute(ControlMsg.Common_General), true);
            _pd.Attributes.Add(new DisplayNameAttribute(ControlMsg.Common_Description), true);
            _pd.Attributes.Add(new DescriptionAttribute(ControlMsg.ConsPropertyView_ExtDescription), true);
            _pd.Attributes.Add(new BrowsableAttribute(true), typeof(BrowsableAttribute));
            _pd.Attributes.Add(new DefaultValueAttribute(_cons.Description));

            // The creation date follows the same pattern, including a DefaultValue equal to its
            // own value, so it is never drawn in bold.
            _pd = _td.GetProperties().Find("DateCreated", true) as PropertyDescriptor;
            _pd.Attributes.Add(new CategoryAttribute(ControlMsg.Common_General), true);
            _pd.Attributes.Add(new DisplayNameAttribute(ControlMsg.ConsPropertyView_CreationData), true);
            _pd.Attributes.Add(new DescriptionAttribute(ControlMsg.ConsPropertyView_DocCreationData), true);
            _pd.Attributes.Add(new BrowsableAttribute(true), typeof(BrowsableAttribute));
            _pd.Attributes.Add(new DefaultValueAttribute(_cons.DateCreated));

            // Auto* descriptors are extra string rows computed here; they do not exist on the
            // model class.
            _pd = new PropertyDescriptor(typeof(ConsLight), "AutoLocomotive",
                typeof(string), _cons.Locomotive.DeclaredType.Key,
                new Attribute[] {
                    new BrowsableAttribute(true),
                    new ReadOnlyAttribute(true),
                    new CategoryAttribute(ControlMsg.Common_General),
                    new DisplayNameAttribute(ControlMsg.wDocResultGeneral_Locomotive)
                });
            // The row is added to _td's collection so it shows among the consignment's own rows.
            // Its value is the locomotive type's Key text, fixed when the row is built.
            _td.GetProperties().Add(_pd);

            // ModelDate is the only existing model row in this method that gets a
            // ReadOnlyAttribute; the other three get no read-only flag here.
            _pd = _td.GetProperties().Find("ModelDate", true) as PropertyDescriptor;
            _pd.Attributes.Add(new CategoryAttribute(ControlMsg.Common_General), true);
            _pd.Attributes.Add(new DisplayNameAttribute(ControlMsg.ConsPropertyView_DataDate), true);
            _pd.Attributes.Add(new DescriptionAttribute(ControlMsg.ConsPropertyView_ActualDate), true);
            _pd.Attributes.Add(new ReadOnlyAttribute(true));
            _pd.Attributes.Add(new BrowsableAttribute(true), typeof(BrowsableAttribute));
            _pd.Attributes.Add(new DefaultValueAttribute(_cons.ModelDate));

            // SpecialRateConstruct, CargoEstimationConstruct and CoeffConsConstruct each reveal a
            // row only when their object is non-null. Otherwise that row stays hidden from the
            // blanket pass in SetConsignment.
            SpecialRateConstruct();
            CargoEstimationConstruct();
            DispatchConstruct();
            CoeffConsConstruct();
            RouteHeaderConstruct();
            WagonsSetConstruct();
        }

        private void RouteHeaderConstruct()
        {
            // t is the owner type given to every computed route row added to tdRoute below.
            Type t = typeof(RouteHeaderConsLight);

            // The route may be absent; the else branch then keeps the RouteHeader row hidden.
            RouteHeaderConsLight rch = _cons.RouteHeader;

            if (rch != null)
            {
                // Shown on the formation plan row when the plan was not chosen automatically.
                PropertyValueUIItem pvuiChange = new PropertyValueUIItem(_attImage,
                    StateImageItemClicked, CodeMsg.Common_Attention + "\r\n" +
                    ControlMsg.ConsPropertyView_FPautoDisable);

                // The RouteHeader row becomes an expandable node whose child rows come from
                // tdRoute. Its DefaultValue is the route object itself, so the node is never drawn
                // in bold.
                _pd = _td.GetProperties().Find("RouteHeader", true) as PropertyDescriptor;
                _pd.Attributes.Add(new BrowsableAttribute(true), typeof(BrowsableAttribute));
                _pd.Attributes.AddRange(new Attribute[] {
                    new TypeConverterAttribute(typeof(ExpandableObjectConverter)),
                    new DisplayNameAttribute(CodeMsg.Common_Route),
                    new DefaultValueAttribute(rch),
                    new CategoryAttribute(CodeMsg.Common_Route),
                });

                // The route gets its own descriptor, and all its properties are hidden first, the
                // same hide-then-reveal rule used at the top level.
                TypeDescriptor tdRoute = _sesTd.GetTypeDescriptor(rch);
                foreach (System.ComponentModel.PropertyDescriptor pd in tdRoute.GetProperties())
                    pd.Attributes.Add(new BrowsableAttribute(false), typeof(BrowsableAttribute));

                // Departure country row; its DefaultValue is added only under the condition below.
                _pd = tdRoute.GetProperties().Find("CountrySource", true) as PropertyDescriptor;
                _pd.Attributes.Add(new DisplayNameAttribute(ControlMsg.ConsPropertyView_CuntryDeparture), true);
                _pd.Attributes.Add(new BrowsableAttribute(true), typeof(BrowsableAttribute));
                // The default is set only when the country matches the station's country, so a
                // manually changed country is shown in bold.
                if (rch.CountrySource.Value == rch.StationFrom.CountryId)
                    _pd.Attributes.Add(new DefaultValueAttribute(rch.CountrySource));
                // Yes is the default, so a country that is not a member stands out in bold.
                _pd = new PropertyDescriptor(t, "AutoIsTaMemberSource", typeof(string),
                    (rch.IsTaMemberSource) ? CodeMsg.Common_Yes : CodeMsg.Common_No,
                    new Attribute[] {
                        new BrowsableAttribute(true),
                        new DefaultValueAttribute(CodeMsg.Common_Yes),
                        new DescriptionAttribute(ControlMsg.ConsPropertyView_CountryIsTAmember),
                        new DisplayNameAttribute(ControlMsg.ConsPropertyView_CuntryDeparture + " (" +
                            ControlMsg.ConsPropertyView_TA + ")")
                    });
                tdRoute.GetProperties().Add(_pd);

                // Destination country follows the same rule as departure: it is drawn in bold only
                // when it differs from the destination station's country id.
                _pd = tdRoute.GetProperties().Find("CountryTarget", true) as PropertyDescriptor;
                _pd.Attributes.Add(new DisplayNameAttribute(ControlMsg.ConsPropertyView_CountryDestination), true);
                _pd.Attributes.Add(new BrowsableAttribute(true), typeof(BrowsableAttribute));
                if (rch.CountryTarget.Value == rch.StationTo.CountryId)
                    _pd.Attributes.Add(new DefaultValueAttribute(rch.CountryTarget));
                _pd = new PropertyDescriptor(t, "AutoIsTaMemberTarget", typeof(string),
                    (rch.IsTaMemberTarget) ? CodeMsg.Common_Yes : CodeMsg.Common_No,
                    new Attribute[] {
                        new BrowsableAttribute(true),
                        new DefaultValueAttribute(CodeMsg.Common_Yes),
                        new DescriptionAttribute(ControlMsg.ConsPropertyView_CountryIsTAmember),
                        new DisplayNameAttribute(ControlMsg.ConsPropertyView_CountryDestination + " (" +
                            ControlMsg.ConsPropertyView_TA + ")")
                    });
                tdRoute.GetProperties().Add(_pd);

                // StationConstruct reassigns _pd internally, so each station row is looked up
                // again right before its own call.
                _pd = tdRoute.GetProperties().Find("StationFrom", true) as PropertyDescriptor;
                StationConstruct(rch.StationFrom, _pd, CodeMsg.Common_StnDeparture);

                _pd = tdRoute.GetProperties().Find("StationTo", true) as PropertyDescriptor;
                StationConstruct(rch.StationTo, _pd, CodeMsg.Common_StnDestination);

                _pd = tdRoute.GetProperties().Find("ViaStations", true) as PropertyDescriptor;
                ViaStationsConstruct(rch.ViaStations, _pd);

                // The supply station is optional. When it is absent, a plain "No" row with "No" as
                // its default takes its place, so the absence is not shown in bold.
                if (rch.StationFromWagonsSupply != null)
                {
                    _pd = tdRoute.GetProperties().Find("StationFromWagonsSupply", true) as PropertyDescriptor;
                    StationConstruct(rch.StationFromWagonsSupply, _pd, ControlMsg.ConsPropertyView_Supply);
                }
                else
                {
                    _pd = new PropertyDescriptor(t, "AutoStationFromWagonsSupply", typeof(string),
                        CodeMsg.Common_No,
                        new Attribute[] {
                            new BrowsableAttribute(true),
                            new DefaultValueAttribute(CodeMsg.Common_No),
                            new DisplayNameAttribute(ControlMsg.ConsPropertyView_Supply)
                        });
                    tdRoute.GetProperties().Add(_pd);
                }

                // The return station is handled the same way as the supply station: either an
                // expandable station node or a "No" row.
                if (rch.StationToBack != null)
                {
                    _pd = tdRoute.GetProperties().Find("StationToBack", true) as PropertyDescriptor;
                    StationConstruct(rch.StationToBack, _pd, CodeMsg.Common_Return);
                }
                else
                {
                    _pd = new PropertyDescriptor(t, "AutoStationToBack", typeof(string),
                        CodeMsg.Common_No,
                        new Attribute[] {
                            new BrowsableAttribute(true),
                            new DefaultValueAttribute(CodeMsg.Common_No),
                            new DisplayNameAttribute(CodeMsg.Common_Return)
                        });
                    tdRoute.GetProperties().Add(_pd);
                }

                // The formation plan row has no DefaultValue and carries only the attention mark
                // when automatic selection is off.
                _pd = new PropertyDescriptor(t, "AutoTypeFormation", typeof(string),
                    rch.TypeFormation.Key,
                    new Attribute[] {
                        new BrowsableAttribute(true),
                        new DisplayNameAttribute(CodeMsg.Common_FormationPlan)
                    });
                tdRoute.GetProperties().Add(_pd);
                // The mark is shown when automatic formation-plan selection is off.
                SetDifference(_pd, pvuiChange, !rch.TypeFormationAutoSelection);

                // Yes is the default here, so a plan chosen by hand shows this row in bold as well
                // as the attention mark on the plan row above.
                _pd = new PropertyDescriptor(t, "AutoTypeFormationAutoSelection", typeof(string),
                    (rch.TypeFormationAutoSelection) ? CodeMsg.Common_Yes : CodeMsg.Common_No,
                    new Attribute[] {
                        new BrowsableAttribute(true),
                        new DefaultValueAttribute(CodeMsg.Common_Yes),
                        new DisplayNameAttribute(ControlMsg.ConsPropertyView_FPauto)
                    });
                tdRoute.GetProperties().Add(_pd);
            }
            else
            {
                _pd = _td.GetProperties().Find("RouteHeader", true) as PropertyDescriptor;
                _pd.Attributes.Add(new BrowsableAttribute(false), typeof(BrowsableAttribute));
            }
        }

        /// <summary>
        /// pd is the station row on the parent's descriptor. It is revealed and made expandable,
        /// and then the station's own children are built on a separate descriptor. An empty
        /// dispName falls back to the generic station label.
        /// </summary>
        private void StationConstruct(StationLight stn, PropertyDescriptor pd, string dispName = "")
        {
            // The runtime type is used, so for an extended station the computed rows belong to the
            // subclass type.
            Type t = stn.GetType();

            pd.Attributes.Add(new BrowsableAttribute(true), typeof(BrowsableAttribute));
            // The same text is used as the display name and as the DefaultValue. For example, an
            // empty dispName gives Common_Station for both.
            pd.Attributes.AddRange(new Attribute[] {
                new TypeConverterAttribute(typeof(ExpandableObjectConverter)),
                new DisplayNameAttribute((!string.IsNullOrEmpty(dispName)) ? dispName : ControlMsg.Common_Station),
                new DefaultValueAttribute((!string.IsNullOrEmpty(dispName)) ? dispName :  ControlMsg.Common_Station)
            });

            TypeDescriptor td = _sesTd.GetTypeDescriptor(stn);
            foreach (System.ComponentModel.PropertyDescriptor pdTD in td.GetProperties())
                pdTD.Attributes.Add(new BrowsableAttribute(false), typeof(BrowsableAttribute));

            // Extended stations show railway administration and country as composite text rows;
            // plain stations show only the RwAdminId row.
            StationExtLight stnEx = stn as StationExtLight;

            if (stnEx != null)
            {
                string setVal;

                // setVal is assigned inside the argument list, so the DefaultValue below gets the
                // same text and the row is never drawn in bold. For example, short name "AB" and
                // id 5 give "[AB, 05]", because D2 pads the id to two digits.
                _pd = new PropertyDescriptor(t, "AutoRwAdmin", typeof(string),
                    setVal = $"[{stnEx.RwAdminNameShort}, {stnEx.RwAdminId:D2}]",
                    new Attribute[]
                    {
                        new BrowsableAttribute(true),
                        new DefaultValueAttribute(setVal),
                        new DisplayNameAttribute(CodeMsg.Common_RwAdmin)
                    });
                td.GetProperties().Add(_pd);

                // The country id has no format specifier, so short name "AB" and id 7 give "[AB,
                // 7]"; the default again equals the value.
                _pd = new PropertyDescriptor(t, "AutoCountry", typeof(string),
                    setVal = $"[{stnEx.CountryNameShort}, {stnEx.CountryId}]",
                    new Attribute[]
                    {
                        new BrowsableAttribute(true),
                        new DefaultValueAttribute(setVal),
                        new DisplayNameAttribute(CodeMsg.Common_Country)
                    });
                td.GetProperties().Add(_pd);
            }
            else
            {
                // This looks up the station descriptor, so the attribute change lands on td.
                _pd = td.GetProperties().Find("RwAdminId", true) as PropertyDescriptor;
                // The admin code row gets a DefaultValue equal to the station's own RwAdminId, so
                // it is not drawn in bold.
                _pd.Attributes.Add(new DisplayNameAttribute(ControlMsg.Common_RwAdminCode), true);
                _pd.Attributes.Add(new BrowsableAttribute(true), typeof(BrowsableAttribute));
                _pd.Attributes.Add(new DefaultValueAttribute(stn.RwAdminId));
            }
        }

        /// <summary>
        /// An empty list leaves the ViaStations row hidden by the route's blanket pass, so only a
        /// non-empty list produces a node.
        /// </summary>
        private void ViaStationsConstruct(ICollection<StationExtLight> via, PropertyDescriptor pd)
        {
            if (via.Count > 0)
            {
                pd.Attributes.Add(new BrowsableAttribute(true), typeof(BrowsableAttribute));
                // Every list row in this control uses the same set of attributes: the
                // ExpandableIEnumerationConverter so each item becomes a child row, a display
                // name, a description, and ReadOnlyEditor as the UITypeEditor.
                pd.Attributes.Add(new TypeConverterAttribute(typeof(ExpandableIEnumerationConverter)));
                pd.Attributes.Add(new DisplayNameAttribute(CodeMsg.Cl_RouteSegmentViewElementWiz_Through));
                pd.Attributes.Add(new DescriptionAttribute(ControlMsg.ConsPropertyView_ThroughList));
                pd.Attributes.Add(new EditorAttribute(typeof(ReadOnlyEditor), typeof(UITypeEditor)));

                PropertyValueUIItem pvuiChange = new PropertyValueUIItem(_attImage,
                    StateImageItemClicked, ControlMsg.ConsPropertyView_ThroughListNotEmpty);
                // Any via station at all is marked, since a non-empty list is itself worth
                // attention.
                SetDifference(pd, pvuiChange, true);

                // Numbering starts at 1 for via stations, so the first station's label ends in "
                // 1".
                int i = 1;
                foreach (StationExtLight stn in via)
                {
                    // Labels are padded to width 5, e.g. index 3 gives "    3", to keep numbers
                    // aligned after the station text.
                    System.ComponentModel.TypeDescriptor.AddAttributes(stn, new Attribute[]
                        { new DisplayNameAttribute(ControlMsg.Common_Station + i.ToString().PadLeft(5)) });
                    // Attributes are added to this station instance through the
                    // System.ComponentModel provider, so each item carries its own label. A
                    // DefaultValue equal to itself keeps the item from being drawn in bold.
                    System.ComponentModel.TypeDescriptor.AddAttributes(stn, new Attribute[]
                        { new DefaultValueAttribute(stn) });

                    i++;
                }
            }
        }

        /// <summary>
        /// Builds a numbered list row for route trace items when the list is non-empty. It only
        /// labels each item; it builds no child rows for them.
        /// </summary>
        private void RouteTraceConstruct(List<RouteTraceLight> trace, PropertyDescriptor pd)
        {
            if (trace.Count > 0)
            {
                pd.Attributes.Add(new BrowsableAttribute(true), typeof(BrowsableAttribute));
                pd.Attributes.Add(new TypeConverterAttribute(typeof(ExpandableIEnumerationConverter)));
                pd.Attributes.Add(new DisplayNameAttribute(ControlMsg.Common_RouteStations));
                pd.Attributes.Add(new DescriptionAttribute(
                    ControlMsg.ConsPropertyView_RouteStationsList + ".\r\n" +
                    ControlMsg.ConsPropertyView_DistanceCodeName));
                pd.Attributes.Add(new EditorAttribute(typeof(ReadOnlyEditor), typeof(UITypeEditor)));

                // Items are numbered from 1 with the same width-5 padding as via stations.
                int i = 1;
                foreach (RouteTraceLight item in trace)
                {
                    System.ComponentModel.TypeDescriptor.AddAttributes(item, new Attribute[]
                        { new DisplayNameAttribute(ControlMsg.Common_Station + i.ToString().PadLeft(5)) });

                    i++;
                }
            }
        }

        /// <summary>
        /// Same pattern as RouteTraceConstruct, applied to border crossing stations: reveal, make
        /// expandable, and number each station from 1.
        /// </summary>
        private void BorderCrossingStationsConstruct(ICollection<StationLight> stations,
            PropertyDescriptor pd)
        {
            if (stations.Count > 0)
            {
                pd.Attributes.Add(new BrowsableAttribute(true), typeof(BrowsableAttribute));
                pd.Attributes.Add(new TypeConverterAttribute(typeof(ExpandableIEnumerationConverter)));
                pd.Attributes.Add(new DisplayNameAttribute(ControlMsg.ConsPropertyView_StnsBorderCrossing));
                pd.Attributes.Add(new DescriptionAttribute(ControlMsg.ConsPropertyView_StnsBorderCrossingList));
                pd.Attributes.Add(new EditorAttribute(typeof(ReadOnlyEditor), typeof(UITypeEditor)));

                int i = 1;
                foreach (StationLight stn in stations)
                {
                    System.ComponentModel.TypeDescriptor.AddAttributes(stn, new Attribute[]
                        { new DisplayNameAttribute(ControlMsg.Common_Station + i.ToString().PadLeft(5)) });

                    i++;
                }
            }
        }

        /// <summary>
        /// Builds a numbered list of route segments. Unlike the station lists, each segment is made
        /// expandable and gets its own child rows from RwAdminsSegmentConstruct.
        /// </summary>
        private void RwAdminsSegmentsConstruct(List<RouteSegmentLight> segments, PropertyDescriptor pd)
        {
            if (segments.Count > 0)
            {
                pd.Attributes.Add(new BrowsableAttribute(true), typeof(BrowsableAttribute));
                pd.Attributes.Add(new TypeConverterAttribute(typeof(ExpandableIEnumerationConverter)));
                pd.Attributes.Add(new DisplayNameAttribute(ControlMsg.Common_RouteSegments));
                pd.Attributes.Add(new DescriptionAttribute(ControlMsg.ConsPropertyView_ListRouteSegments));
                pd.Attributes.Add(new EditorAttribute(typeof(ReadOnlyEditor), typeof(UITypeEditor)));

                int i = 1;
                foreach (RouteSegmentLight seg in segments)
                {
                    // Adding ExpandableObjectConverter to the segment instance lets each listed
                    // segment expand into the rows built for it.
                    System.ComponentModel.TypeDescriptor.AddAttributes(seg, new Attribute[]
                        { new TypeConverterAttribute(typeof(ExpandableObjectConverter)) });
                    System.ComponentModel.TypeDescriptor.AddAttributes(seg, new Attribute[]
                        { new DisplayNameAttribute(ControlMsg.Common_Segment + i.ToString().PadLeft(5)) });

                    RwAdminsSegmentConstruct(seg);

                    i++;
                }
            }
        }

        /// <summary>
        /// Reveals real and tariff length, entry and exit stations, and two computed text rows for
        /// the segment's type and kind. It makes no difference comparisons.
        /// </summary>
        private void RwAdminsSegmentConstruct(RouteSegmentLight seg)
        {
            Type t = typeof(RouteSegmentLight);

            TypeDescriptor td = _sesTd.GetTypeDescriptor(seg);

            foreach (System.ComponentModel.PropertyDescriptor pd in td.GetProperties())
                pd.Attributes.Add(new BrowsableAttribute(false), typeof(BrowsableAttribute));

            _pd = td.GetProperties().Find("RealLength", true) as PropertyDescriptor;
            _pd.Attributes.Add(new DisplayNameAttribute(ControlMsg.Common_RialDistance), true);
            _pd.Attributes.Add(new BrowsableAttribute(true), typeof(BrowsableAttribute));

            _pd = td.GetProperties().Find("TariffLength", true) as PropertyDescriptor;
            _pd.Attributes.Add(new DisplayNameAttribute(ControlMsg.Common_TariffDistance), true);
            _pd.Attributes.Add(new BrowsableAttribute(true), typeof(BrowsableAttribute));

            _pd = td.GetProperties().Find("FirstStation", true) as PropertyDescriptor;
            // StationConstruct receives the entry station row found on the segment's descriptor
            // and builds that station's own rows. It leaves _pd on an inner row, which is why the
            // exit station row is found again.
            StationConstruct(seg.FirstStation, _pd, ControlMsg.Common_StnEntry);

            _pd = td.GetProperties().Find("LastStation", true) as PropertyDescriptor;
            StationConstruct(seg.LastStation, _pd, ControlMsg.Common_StnExit);

            // Type and kind are shown as their Key text with no DefaultValue.
            _pd = new PropertyDescriptor(t, "AutoPostsTypeResult", typeof(string),
                seg.PostsType.Key,
                new Attribute[] {
                    new BrowsableAttribute(true),
                    new DisplayNameAttribute(CodeMsg.Cl_RouteSegmentViewElementWiz_Type)
                });
            td.GetProperties().Add(_pd);

            _pd = new PropertyDescriptor(t, "AutoTransportationKindResult", typeof(string),
                seg.TransportationKind.Key,
                new Attribute[] {
                    new BrowsableAttribute(true),
                    new DisplayNameAttribute(CodeMsg.Cl_RouteSegmentViewElementWiz_Kind)
                });
            td.GetProperties().Add(_pd);
        }

        /// <summary>
        /// Reveals the special rate row when a rate exists. A default rate stays collapsed and
        /// unmarked, while a non-default rate (or any rate in full mode) expands into sender,
        /// recipient and forwarder rows.
        /// </summary>
        private void SpecialRateConstruct()
        {
            Type t = typeof(ConsSpecialRateLight);

            ConsSpecialRateLight srl = _cons.SpecialRate;
            // A null rate leaves the SpecialRate row hidden.
            if (srl != null)
            {
                // The attention item is built unconditionally but attached only when SetDifference
                // receives true.
                PropertyValueUIItem pvui = new PropertyValueUIItem(_attImage,
                    StateImageItemClicked, ControlMsg.Common_Attention + "\r\n" + 
                        ControlMsg.ConsPropertyView_SpecialConditionsSet);

                _pd = _td.GetProperties().Find("SpecialRate", true) as PropertyDescriptor;
                _pd.Attributes.Add(new BrowsableAttribute(true), typeof(BrowsableAttribute));
                _pd.Attributes.AddRange(new Attribute[] {
                    new DisplayNameAttribute(ControlMsg.Common_SpecialConditions),
                    new DescriptionAttribute(
                        ControlMsg.Common_SpecialConditions + "\r\n" + 
                        CodeMsg.Common_Sender + ", " + CodeMsg.Common_Sender + ", " + 
                        CodeMsg.Common_Recipient + " - " + CodeMsg.Common_Forwarder),
                    new CategoryAttribute(ControlMsg.Common_General)
                });

                // A default special rate gets a DefaultValue and stays unexpanded unless full mode
                // is on, so only non-default rates show detail and an attention icon.
                if (srl.IsDefault())
                    _pd.Attributes.Add(new DefaultValueAttribute(srl));
                if (!srl.IsDefault() || _allProperties)
                    _pd.Attributes.Add(new TypeConverterAttribute(typeof(ExpandableObjectConverter)));
                SetDifference(_pd, pvui, !srl.IsDefault());

                // The rate's own properties are hidden first, so only the three computed rows
                // added below appear under it.
                TypeDescriptor tdSRate = _sesTd.GetTypeDescriptor(srl);
                foreach (System.ComponentModel.PropertyDescriptor pd in tdSRate.GetProperties())
                    pd.Attributes.Add(new BrowsableAttribute(false), typeof(BrowsableAttribute));

                if (!srl.IsDefault() || _allProperties)
                {
                    // Each party row's DefaultValue is its own Key when Value is 0, and a single
                    // space otherwise. So Value 0 is not drawn in bold, while Value 12 compares
                    // Key with " " and is drawn in bold.
                    _pd = new PropertyDescriptor(t, "AutoSender", typeof(string),
                        srl.Sender.Key,
                        new Attribute[] {
                            new BrowsableAttribute(true),
                            new DefaultValueAttribute((srl.Sender.Value == 0) ? srl.Sender.Key : " "),
                            new DisplayNameAttribute(CodeMsg.Common_Sender)
                        });
                    tdSRate.GetProperties().Add(_pd);

                    _pd = new PropertyDescriptor(t, "AutoRecipient", typeof(string),
                        srl.Recipient.Key,
                        new Attribute[] {
                            new BrowsableAttribute(true),
                            new DefaultValueAttribute((srl.Recipient.Value == 0) ? srl.Recipient.Key : " "),
                            new DisplayNameAttribute(CodeMsg.Common_Recipient)
                        });
                    tdSRate.GetProperties().Add(_pd);

                    _pd = new PropertyDescriptor(t, "AutoForwarder", typeof(string),
                        srl.Forwarder.Key,
                        new Attribute[] {
                            new BrowsableAttribute(true),
                            new DefaultValueAttribute((srl.Forwarder.Value == 0) ? srl.Forwarder.Key : " "),
                            new DisplayNameAttribute(CodeMsg.Common_Forwarder)
                        });
                    tdSRate.GetProperties().Add(_pd);
                }
            }
        }

        /// <summary>
        /// Reveals the declared cargo value row when an estimation object exists. It expands into
        /// currency and value rows when the estimation is filled in, or in full mode.
        /// </summary>
        private void CargoEstimationConstruct()
        {
            Type t = typeof(ConsCargoEstimationLight);

            ConsCargoEstimationLight cel = _cons.CargoEstimation;
            // A null estimation leaves the CargoEstimation row hidden.
            if (cel != null)
            {
                PropertyValueUIItem pvui = new PropertyValueUIItem(_attImage,
                    StateImageItemClicked, ControlMsg.Common_Attention + "\r\n" + 
                        ControlMsg.ConsPropertyView_DeclaredCargoValue);

                _pd = _td.GetProperties().Find("CargoEstimation", true) as PropertyDescriptor;
                _pd.Attributes.Add(new BrowsableAttribute(true), typeof(BrowsableAttribute));
                // This row gets no DefaultValue at all; the attention mark is its only sign that a
                // value was declared.
                _pd.Attributes.AddRange(new Attribute[] {
                    new DisplayNameAttribute(ControlMsg.Common_DeclaredValue),
                    new CategoryAttribute(
                        ControlMsg.Common_General
                    )
                });
                if (!cel.IsEmpty() || _allProperties)
                    _pd.Attributes.Add(new TypeConverterAttribute(typeof(ExpandableObjectConverter)));
                SetDifference(_pd, pvui, !cel.IsEmpty());

                TypeDescriptor tdCargoEstimation = _sesTd.GetTypeDescriptor(cel);

                foreach (System.ComponentModel.PropertyDescriptor pd in tdCargoEstimation.GetProperties())
                    pd.Attributes.Add(new BrowsableAttribute(false), typeof(BrowsableAttribute));

                if (!cel.IsEmpty() || _allProperties)
                {
                    // In full mode an empty estimation is still expanded, with defaults equal to
                    // the values so nothing appears changed; a filled one omits defaults so its
                    // values appear changed.
                    if (cel.IsEmpty())
                    {
                        // The empty case in full mode: currency and value rows with defaults equal
                        // to their values.
                        _pd = new PropertyDescriptor(t, "AutoCurrencyId", typeof(string),
                            cel.CurrencyId.Key,
                            new Attribute[] {
                                new BrowsableAttribute(true),
                                new DefaultValueAttribute(cel.CurrencyId.Key),
                                new DisplayNameAttribute(CodeMsg.Common_Currency)
                            });
                        tdCargoEstimation.GetProperties().Add(_pd);

                        // EstimationToString is called twice with the same object, so the value
                        // and the default are the same text.
                        _pd = new PropertyDescriptor(t, "AutoValue", typeof(string),
                            EstimationToString(cel),
                            new Attribute[] {
                                new BrowsableAttribute(true),
                                new DefaultValueAttribute(EstimationToString(cel)),
                                new DisplayNameAttribute(ControlMsg.Common_Evaluation)
                            });
                        tdCargoEstimation.GetProperties().Add(_pd);
                    }
                    else
                    {
                        // The filled case: no DefaultValue on either row, so both are drawn as
                        // changed.
                        _pd = new PropertyDescriptor(t, "AutoCurrencyId", typeof(string),
                            cel.CurrencyId.Key,
                            new Attribute[] {
                                new BrowsableAttribute(true),
                                new DisplayNameAttribute(CodeMsg.Common_Currency)
                            });
                        tdCargoEstimation.GetProperties().Add(_pd);

                        _pd = new PropertyDescriptor(t, "AutoValue", typeof(string),
                            EstimationToString(cel),
                            new Attribute[] {
                                new BrowsableAttribute(true),
                                new DisplayNameAttribute(ControlMsg.Common_Evaluation)
                            });
                        tdCargoEstimation.GetProperties().Add(_pd);
                    }
                }
            }
        }

        /// <summary>
        /// Reveals the coefficients row when a coefficient object exists. Coefficients that are not
        /// the defaults get an attention mark, expand, and list their codes.
        /// </summary>
        private void CoeffConsConstruct()
        {
            Type t = typeof(ConsCoeffLight);

            ConsCoeffLight ccl = _cons.CoeffCons;
            if (ccl != null)
            {
                PropertyValueUIItem pvui = new PropertyValueUIItem(_attImage,
                    StateImageItemClicked, ControlMsg.Common_Attention + "\r\n" + 
                        ControlMsg.ConsPropertyView_CoeffByDefault);

                // As with the special rate, a DefaultValue equal to the object is added below only
                // for default coefficients, so only changed ones are drawn in bold.
                _pd = _td.GetProperties().Find("CoeffCons", true) as PropertyDescriptor;
                _pd.Attributes.Add(new BrowsableAttribute(true), typeof(BrowsableAttribute));
                _pd.Attributes.AddRange(new Attribute[] {
                    new DisplayNameAttribute(CodeMsg.Common_Coefficients),
                    new CategoryAttribute(
                        ControlMsg.Common_General
                    )
                });

                // Coefficients from the profile are default; changed ones are expanded and marked.
                if (ccl.IsByDefault)
                    _pd.Attributes.Add(new DefaultValueAttribute(ccl));
                if (!ccl.IsByDefault || _allProperties)
                    _pd.Attributes.Add(new TypeConverterAttribute(typeof(ExpandableObjectConverter)));
                SetDifference(_pd, pvui, !ccl.IsByDefault);

                // The coefficient object's own properties are hidden first; only the composition
                // row and, when present, the code list are revealed.
                TypeDescriptor tdCoeff = _sesTd.GetTypeDescriptor(ccl);
                foreach (System.ComponentModel.PropertyDescriptor pd in tdCoeff.GetProperties())
                    pd.Attributes.Add(new BrowsableAttribute(false), typeof(BrowsableAttribute));

                if (!ccl.IsByDefault || _allProperties)
                {
                    // The value text is Cl_Profiles_Default or Common_Changed, and the default is
                    // Cl_Profiles_Default. So the composition row is drawn in bold exactly when
                    // the coefficients are changed.
                    _pd = new PropertyDescriptor(t, "AutoIsByDefault", typeof(string),
                        (ccl.IsByDefault) ? CodeMsg.Cl_Profiles_Default : ControlMsg.Common_Changed,
                        new Attribute[] {
                            new BrowsableAttribute(true),
                            new DefaultValueAttribute(CodeMsg.Cl_Profiles_Default),
                            new DisplayNameAttribute(ControlMsg.Common_Composition)
                        });
                    tdCoeff.GetProperties().Add(_pd);

                    // Codes must exist as a property on the coefficient type, or the following
                    // attribute calls throw.
                    _pd = tdCoeff.GetProperties().Find("Codes", true) as PropertyDescriptor;
                    // An absent or empty code list is hidden rather than shown as an empty
                    // expandable node.
                    if (ccl.Codes == null || ccl.Codes.Count == 0)
                        _pd.Attributes.Add(new BrowsableAttribute(false), typeof(BrowsableAttribute));
                    else
                    {
                        _pd.Attributes.Add(new BrowsableAttribute(true), typeof(BrowsableAttribute));
                        _pd.Attributes.Add(new TypeConverterAttribute(typeof(ExpandableIEnumerationConverter)));
                        _pd.Attributes.Add(new DisplayNameAttribute(ControlMsg.Common_CoeffList));
                        _pd.Attributes.Add(new DescriptionAttribute(ControlMsg.Common_CoeffListDesc));
                        _pd.Attributes.Add(new EditorAttribute(typeof(ReadOnlyEditor), typeof(UITypeEditor)));

                        // Coefficient labels start at 0, unlike stations and wagons which start at
                        // 1.
                        int i = 0;
                        // Each code's int value gets a label such as Common_CoeffShort followed by
                        // "   0", padded to width 4.
                        foreach (KeyValuePair<string, int> kv in ccl.Codes)
                        {
                            System.ComponentModel.TypeDescriptor.AddAttributes(kv.Value, new Attribute[]
                                { new DisplayNameAttribute(ControlMsg.Common_CoeffShort + i.ToString().PadLeft(4)) });
                            i++;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Always builds an expandable dispatch node with routing, deconcentration, speed and
        /// transportation type rows. It adds formation plan rows when a route exists, and a
        /// container-set row for container dispatches.
        /// </summary>
        private void DispatchConstruct()
        {
            Type t = typeof(DispatchLight);

            DispatchLight dispatch = _cons.Dispatch;
            if (dispatch != null)
            {
                DispatchParametersLight dp = dispatch.DispatchParameters;

                // The dispatch name is used as the row's description text, shown in the grid's
                // help area.
                _pd = _td.GetProperties().Find("Dispatch", true) as PropertyDescriptor;
                _pd.Attributes.Add(new BrowsableAttribute(true), typeof(BrowsableAttribute));
                _pd.Attributes.AddRange(new Attribute[] {
                    new TypeConverterAttribute(typeof(ExpandableObjectConverter)),
                    new DisplayNameAttribute(CodeMsg.Common_Dispatch),
                    new DescriptionAttribute(dispatch.Name),
                    new CategoryAttribute(CodeMsg.Common_Dispatch)
                });

                TypeDescriptor tdDispatch = _sesTd.GetTypeDescriptor(dispatch);
                foreach (System.ComponentModel.PropertyDescriptor pd in tdDispatch.GetProperties())
                    pd.Attributes.Add(new BrowsableAttribute(false), typeof(BrowsableAttribute));

                // Both flag rows default to No, so a Yes is drawn in bold.
                _pd = new PropertyDescriptor(t, "AutoIsConsignorsRoute", typeof(string),
                    dp.IsConsignorsRoute ? CodeMsg.Common_Yes : CodeMsg.Common_No,
                    new Attribute[] {
                        new BrowsableAttribute(true),
                        new DefaultValueAttribute(CodeMsg.Common_No),
                        new DisplayNameAttribute(CodeMsg.Cl_Dispatch_Routing)
                    });
                tdDispatch.GetProperties().Add(_pd);

                _pd = new PropertyDescriptor(t, "AutoIsAfterDeconcentration", typeof(string),
                    dp.IsAfterDeconcentration ? CodeMsg.Common_Yes : CodeMsg.Common_No,
                    new Attribute[] {
                        new BrowsableAttribute(true),
                        new DefaultValueAttribute(CodeMsg.Common_No),
                        new DisplayNameAttribute(ControlMsg.ConsPropertyView_AfterSpraying)
                    });
                tdDispatch.GetProperties().Add(_pd);

                // The localized freight speed name is the default, and the comparison is by text:
                // the row counts as default only when Speed.Key equals this name.
                var freightSpeed = AppView.Localizer.GetEnumDispatchSpeedName(DispatchSpeedEnum.Freight);
                _pd = new PropertyDescriptor(t, "AutoSpeed", typeof(string),
                    dp.Speed.Key,
                    new Attribute[] {
                        new BrowsableAttribute(true),
                        new DefaultValueAttribute(freightSpeed),
                        new DisplayNameAttribute(CodeMsg.Common_Speed)
                    });
                tdDispatch.GetProperties().Add(_pd);

                // The dispatch is mapped to its DispatchViewGroup entry. The group's name becomes
                // the transportation type text shown below.
                var dordDispatch = LordaLia.SelmeRio.Model.Dispatches.DispatchViewGroup.GetDispatch(dispatch);
                var dordDispatchName = dordDispatch.ViewGroup.Name;
                // A differing dispatch key means the shown transportation type is not the one
                // stored in the model; the "***" prefix makes that visible.
                if (dispatch.DispatchKey != dordDispatch.DispatchKey)
                {
                    // В модели диспетчерского задания типа DOrd.Dispatch хранится не та основа, 
                    // что видит пользователь в окне заполнения грузовой части.
                    dordDispatchName = "***" + dordDispatchName;
                }

                // The transportation type row has no DefaultValue, so the "***" prefix is the only
                // thing that makes a mismatched key stand out.
                _pd = new PropertyDescriptor(t, "AutoDispatchBaseType", typeof(string),
                    dordDispatchName,
                    new Attribute[] {
                        new BrowsableAttribute(true),
                        new DisplayNameAttribute(CodeMsg.Common_TransportationType)
                    });
                tdDispatch.GetProperties().Add(_pd);

                // These rows repeat the formation plan rows from the route under the dispatch
                // node, so the plan is visible in both places.
                if (_cons.RouteHeader != null)
                {
                    // A separate attention item is built for the dispatch node, with the same text
                    // as the one on the route node.
                    PropertyValueUIItem pvui = new PropertyValueUIItem(_attImage,
                        StateImageItemClicked, CodeMsg.Common_Attention + "\r\n" +
                        ControlMsg.ConsPropertyView_FPautoDisable);

                    // A new descriptor is added to tdDispatch, so this row is independent of the
                    // route's AutoTypeFormation row, even though it uses the same name and owner
                    // type.
                    _pd = new PropertyDescriptor(t, "AutoTypeFormation", typeof(string),
                        _cons.RouteHeader.TypeFormation.Key,
                        new Attribute[] {
                            new BrowsableAttribute(true),
                            new DisplayNameAttribute(CodeMsg.Common_FormationPlan)
                        });
                    tdDispatch.GetProperties().Add(_pd);
                    SetDifference(_pd, pvui, !_cons.RouteHeader.TypeFormationAutoSelection);

                    _pd = new PropertyDescriptor(t, "AutoTypeFormationAutoSelection", typeof(string),
                        _cons.RouteHeader.TypeFormationAutoSelection ? CodeMsg.Common_Yes : CodeMsg.Common_No,
                        new Attribute[] {
                            new BrowsableAttribute(true),
                            new DefaultValueAttribute(CodeMsg.Common_Yes),
                            new DisplayNameAttribute(ControlMsg.ConsPropertyView_FPauto)
                        });
                    tdDispatch.GetProperties().Add(_pd);
                }

                // The one-set-per-wagon flag only applies to container dispatches.
                if (_dispType == DispatchBaseTypeEnum.Containerload)
                {
                    // Defaults to No, so a Yes is drawn in bold. The flag is read again through
                    // dispatch.DispatchParameters, the same object as dp.
                    _pd = new PropertyDescriptor(t, "AutoIsContSetWagon", typeof(string),
                        dispatch.DispatchParameters.IsContSetWagon ? CodeMsg.Common_Yes : CodeMsg.Common_No,
                        new Attribute[] {
                            new BrowsableAttribute(true),
                            new DefaultValueAttribute(CodeMsg.Common_No),
                            new DisplayNameAttribute(ControlMsg.ConsPropertyView_KitPerWagon)
                        });
                    tdDispatch.GetProperties().Add(_pd);
                }
            }
        }

        /// <summary>
        /// Reveals the wagon groups list, names each group, and hands each group to
        /// WagonsConstruct. It also sets the wagon baseline that every later comparison relies on.
        /// </summary>
        private void WagonsSetConstruct()
        {
            _pd = _td.GetProperties().Find("WagonsSet", true) as PropertyDescriptor;
            // With no groups the row stays hidden and _firstWagon is not assigned here.
            if (_cons.WagonsSet.Count == 0)
                _pd.Attributes.Add(new BrowsableAttribute(false), typeof(BrowsableAttribute));
            else
            {
                _pd.Attributes.Add(new BrowsableAttribute(true), typeof(BrowsableAttribute));
                _pd.Attributes.AddRange(new Attribute[] {
                    new TypeConverterAttribute(typeof(ExpandableIEnumerationConverter)),
                    new DisplayNameAttribute(ControlMsg.ConsPropertyView_WagonGroups),
                    new DescriptionAttribute(ControlMsg.ConsPropertyView_EarchGroup),
                    new CategoryAttribute(ControlMsg.ConsPropertyView_WagonGroups),
                    new EditorAttribute(typeof(ReadOnlyEditor), typeof(UITypeEditor))
                });

                // i is zero-based so it can detect the first group, and labels use i + 1: the
                // first group is "Group 1", the second "Group 2".
                int i = 0;
                foreach (List<WagonLight> wagons in _cons.WagonsSet)
                {
                    // Only the first wagon of the first group is kept; all wagons in all groups
                    // are compared against it, and an empty group here would throw on wagons[0].
                    if (i == 0)
                        _firstWagon = wagons[0];
                    // Each group list gets its own enumeration converter and label as instance
                    // attributes, so groups expand into their wagons.
                    System.ComponentModel.TypeDescriptor.AddAttributes(wagons, new Attribute[]
                        { new TypeConverterAttribute(typeof(ExpandableIEnumerationConverter)) });
                    System.ComponentModel.TypeDescriptor.AddAttributes(wagons, new Attribute[]
                        { new DisplayNameAttribute(CodeMsg.fwDocCalc_Group + " " + (i + 1)) });

                    // WagonsConstruct runs after _firstWagon is set. The wagons of the first group
                    // therefore start with a wagon compared with itself, which gives no marks.
                    WagonsConstruct(wagons);

                    i++;
                }
            }
        }

        /// <summary>
        /// Numbers the wagons of one group from 1, restarting in every group, and makes each wagon
        /// expandable before building its rows.
        /// </summary>
        private void WagonsConstruct(List<WagonLight> wagons)
        {
            int i = 1;
            foreach (WagonLight wagon in wagons)
            {
                System.ComponentModel.TypeDescriptor.AddAttributes(wagon, new Attribute[]
                    { new TypeConverterAttribute(typeof(ExpandableObjectConverter)) });
                System.ComponentModel.TypeDescriptor.AddAttributes(wagon, new Attribute[]
                    { new DisplayNameAttribute(ControlMsg.Common_Wagon + " " + i) });

                WagonConstruct(wagon);

                i++;
            }
        }

        /// <summary>
        /// Builds one wagon's rows on its own descriptor, compares each shown field with
        /// _firstWagon, and then continues to containers or cargoes depending on _dispType.
        /// </summary>
        private void WagonConstruct(WagonLight wagon)
        {
            // One difference item is shared by every mark on this wagon, so all its changed rows
            // show the same icon and text.
            PropertyValueUIItem pvuiWagon = new PropertyValueUIItem(
                _difImage, StateImageItemClicked, ControlMsg.ConsPropertyView_Different);

            Type t = wagon.GetType();

            TypeDescriptor td = _sesTd.GetTypeDescriptor(wagon);

            foreach (System.ComponentModel.PropertyDescriptor pd in td.GetProperties())
                pd.Attributes.Add(new BrowsableAttribute(false), typeof(BrowsableAttribute));

            // Ownership uses the same Value-0 default pattern as the special rate parties: Value 0
            // is not drawn in bold, and any other value is.
            _pd = new PropertyDescriptor(t, "AutoOwnership", typeof(string),
                wagon.Ownership.Key,
                new Attribute[] {
                    new BrowsableAttribute(true),
                    new DefaultValueAttribute((wagon.Ownership.Value == 0) ? wagon.Ownership.Key : " "),
                    new DisplayNameAttribute(CodeMsg.Cl_Restore_RsOwnership)
                });
            td.GetProperties().Add(_pd);
            // _wagonDiff is accumulated across all wagons and never reset per wagon, so it records
            // whether any wagon differs from the first one.
            _wagonDiff |= SetDifference(_pd, pvuiWagon, wagon.Ownership.Key != _firstWagon.Ownership.Key);

            // The owner row appears only when ownership value is 1 or in full mode; other
            // ownership values hide it.
            if (wagon.Ownership.Value == 1 || _allProperties)
            {
                // The owner row uses the same Value-0 pattern and is compared with the first wagon
                // by Key text.
                _pd = new PropertyDescriptor(t, "AutoOwner", typeof(string),
                    wagon.Owner.Key,
                    new Attribute[] {
                        new BrowsableAttribute(true),
                        new DefaultValueAttribute((wagon.Owner.Value == 0) ? wagon.Owner.Key : " "),
                        new DisplayNameAttribute(CodeMsg.Cl_Restore_RsOner)
                    });
                td.GetProperties().Add(_pd);
                _wagonDiff |= SetDifference(_pd, pvuiWagon, wagon.Owner.Key != _firstWagon.Owner.Key);
            }

            // Shown only for a user-modified rolling stock type, or in full mode; the default No
            // makes a Yes bold.
            if (wagon.RsType.IsUserModified || _allProperties)
            {
                _pd = new PropertyDescriptor(t, "AutoIsUserModified", typeof(string),
                    (wagon.RsType.IsUserModified) ? CodeMsg.Common_Yes : CodeMsg.Common_No,
                    new Attribute[] {
                        new BrowsableAttribute(true),
                        new DefaultValueAttribute(CodeMsg.Common_No),
                        new DescriptionAttribute(ControlMsg.ConsPropertyView_CustomRsType),
                        new DisplayNameAttribute(ControlMsg.ConsPropertyView_Custom)
                    });
                td.GetProperties().Add(_pd);
                _wagonDiff |= SetDifference(_pd, pvuiWagon,
                    !(wagon.RsType.IsUserModified == _firstWagon.RsType.IsUserModified));
            }

            // Shown for a non-zero substitution or in full mode, and compared by Key text with the
            // first wagon.
            if (wagon.Substitution.Value != 0 || _allProperties)
            {
                _pd = new PropertyDescriptor(t, "AutoSubstitution", typeof(string),
                    wagon.Substitution.Key,
                    new Attribute[] {
                        new BrowsableAttribute(true),
                        new DefaultValueAttribute((wagon.Substitution.Value == 0) ? wagon.Substitution.Key : " "),
                        new DisplayNameAttribute(ControlMsg.ConsPropertyView_ServerdReturn)
                    });
                td.GetProperties().Add(_pd);
                _wagonDiff |= SetDifference(_pd, pvuiWagon, wagon.Substitution.Key != _firstWagon.Substitution.Key);
            }

            // The registration administration keeps a DefaultValue equal to itself, so it is not
            // drawn in bold, and it is compared with the first wagon by Value rather than Key.
            _pd = td.GetProperties().Find("RegRwAdmin", true) as PropertyDescriptor;
            _pd.Attributes.Add(new DisplayNameAttribute(ControlMsg.ConsPropertyView_Rwregistry), true);
            _pd.Attributes.Add(new BrowsableAttribute(true), typeof(BrowsableAttribute));
            _pd.Attributes.Add(new DefaultValueAttribute(wagon.RegRwAdmin));
            _wagonDiff |= SetDifference(_pd, pvuiWagon, !(wagon.RegRwAdmin.Value == _firstWagon.RegRwAdmin.Value));

            // Load capacity has a default equal to its own value; only the difference icon shows a
            // mismatch with the first wagon.
            _pd = td.GetProperties().Find("RealFreightCapacity", true) as PropertyDescriptor;
            _pd.Attributes.Add(new DisplayNameAttribute(ControlMsg.ConsPropertyView_LoadCapacityT), true);
            _pd.Attributes.Add(new BrowsableAttribute(true), typeof(BrowsableAttribute));
            _pd.Attributes.Add(new DefaultValueAttribute(wagon.RealFreightCapacity));
            _wagonDiff |= SetDifference(_pd, pvuiWagon,
                !(wagon.RealFreightCapacity == _firstWagon.RealFreightCapacity));

            // This row has a default of No but no comparison with the first wagon, so it can be
            // drawn in bold but never gets a difference icon.
            _pd = new PropertyDescriptor(t, "AutoWagonAdditional", typeof(string),
                (wagon.WagonAdditional) ? CodeMsg.Common_Yes : CodeMsg.Common_No,
                new Attribute[] {
                    new BrowsableAttribute(true),
                    new DefaultValueAttribute(CodeMsg.Common_No),
                    new DescriptionAttribute(CodeMsg.Cl_Excel_RsAdditional + " (" +
                        CodeMsg.Cl_Dispatch_WagonConductors + ", " + CodeMsg.Cl_Dispatch_WagonRama + ", " +
                        CodeMsg.Cl_Dispatch_WagonBuffer + ", " + CodeMsg.Cl_Dispatch_TractionRS + ")."),
                    new DisplayNameAttribute(CodeMsg.Cl_Excel_RsAdditional)
                });
            td.GetProperties().Add(_pd);

            // Container dispatches show containers and their cargoes; every other type shows
            // cargoes directly on the wagon, with wagon details only for wagonload or in full
            // mode.
            if (_dispType == DispatchBaseTypeEnum.Containerload)
                ContainersConstruct(wagon, td);
            else
            {
                // For types other than wagonload, these detail rows appear only in full mode; the
                // cargo rows after this block are built in every case.
                if (_dispType == DispatchBaseTypeEnum.Wagonload || _allProperties)
                {
                    _pd = td.GetProperties().Find("EscortCount", true) as PropertyDescriptor;
                    _pd.Attributes.Add(new DisplayNameAttribute(CodeMsg.Common_Conductors), true);
                    // Unlike most rows, the default here is the constant 0, so any wagon with
                    // conductors shows this row in bold.
                    _pd.Attributes.Add(new DefaultValueAttribute(0), true);
                    _pd.Attributes.Add(new DescriptionAttribute(ControlMsg.ConsPropertyView_ContductorsCount), true);
                    _pd.Attributes.Add(new BrowsableAttribute(true), typeof(BrowsableAttribute));
                    _wagonDiff |= SetDifference(_pd, pvuiWagon,
                        !(wagon.EscortCount == _firstWagon.EscortCount));

                    // Axles, number, frame length and tare weight all use a default equal to their
                    // own value and are compared one by one with the first wagon.
                    _pd = td.GetProperties().Find("Axis", true) as PropertyDescriptor;
                    _pd.Attributes.Add(new DisplayNameAttribute(CodeMsg.Common_RsAxles), true);
                    _pd.Attributes.Add(new DefaultValueAttribute(wagon.Axis));
                    _pd.Attributes.Add(new DescriptionAttribute(ControlMsg.ConsPropertyView_AxlesCount), true);
                    _pd.Attributes.Add(new BrowsableAttribute(true), typeof(BrowsableAttribute));
                    _wagonDiff |= SetDifference(_pd, pvuiWagon, !(wagon.Axis == _firstWagon.Axis));

                    _pd = td.GetProperties().Find("Number", true) as PropertyDescriptor;
                    _pd.Attributes.Add(new DisplayNameAttribute(ControlMsg.ConsPropertyView_Number), true);
                    _pd.Attributes.Add(new DefaultValueAttribute(wagon.Number));
                    _pd.Attributes.Add(new BrowsableAttribute(true), typeof(BrowsableAttribute));
                    _wagonDiff |= SetDifference(_pd, pvuiWagon, wagon.Number != _firstWagon.Number);

                    _pd = td.GetProperties().Find("Length", true) as PropertyDescriptor;
                    _pd.Attributes.Add(new DisplayNameAttribute(ControlMsg.ConsPropertyView_FrameLenght), true);
                    _pd.Attributes.Add(new DefaultValueAttribute(wagon.Length));
                    _pd.Attributes.Add(new BrowsableAttribute(true), typeof(BrowsableAttribute));
                    _wagonDiff |= SetDifference(_pd, pvuiWagon, !(wagon.Length == _firstWagon.Length));

                    _pd = td.GetProperties().Find("TareWeight", true) as PropertyDescriptor;
                    _pd.Attributes.Add(new DisplayNameAttribute(ControlMsg.ConsPropertyView_TaraWeight), true);
                    _pd.Attributes.Add(new DefaultValueAttribute(wagon.TareWeight));
                    _pd.Attributes.Add(new BrowsableAttribute(true), typeof(BrowsableAttribute));
                    _wagonDiff |= SetDifference(_pd, pvuiWagon, !(wagon.TareWeight == _firstWagon.TareWeight));

                    // Equipment weight is shown only when non-zero or in full mode. Its float
                    // default of 0F draws any non-zero weight in bold.
                    if (wagon.EquipmentWeight != 0 || _allProperties)
                    {
                        _pd = td.GetProperties().Find("EquipmentWeight", true) as PropertyDescriptor;
                        _pd.Attributes.Add(new DisplayNameAttribute(ControlMsg.ConsPropertyView_AddEquipWeight), true);
                        _pd.Attributes.Add(new DefaultValueAttribute(0F), true);
                        _pd.Attributes.Add(new BrowsableAttribute(true), typeof(BrowsableAttribute));
                        _wagonDiff |= SetDifference(_pd, pvuiWagon,
                            !(wagon.EquipmentWeight == _firstWagon.EquipmentWeight));
                    }

                    // A missing oversize is replaced by an empty OversizeLight so IsOversized and
                    // ToString can be called; the first wagon's missing oversize compares as the
                    // empty string, so an empty object's ToString must also be empty for the two
                    // to match.
                    OversizeLight eo = (wagon.EquipOversize != null)
                        ? wagon.EquipOversize : new OversizeLight();
                    // The equipment oversize row appears only when IsOversized is true or in full
                    // mode, and is compared with the first wagon as ToString text.
                    if (eo.IsOversized() || _allProperties)
                    {
                        _pd = new PropertyDescriptor(t, "AutoEquipOversized", typeof(string),
                            eo.ToString(),
                            new Attribute[] {
                                new BrowsableAttribute(true),
                                new DisplayNameAttribute(ControlMsg.ConsPropertyView_AddEquipOversize)
                            });
                        td.GetProperties().Add(_pd);
                        _wagonDiff |= SetDifference(_pd, pvuiWagon,
                            eo.ToString() != ((_firstWagon.EquipOversize != null)
                                ? _firstWagon.EquipOversize.ToString() : string.Empty));
                    }

                    // The wagon's own oversize follows the same substitution and text comparison
                    // as equipment oversize, and its row is marked read-only.
                    OversizeLight wo = (wagon.WagonOversize != null)
                        ? wagon.WagonOversize : new OversizeLight();
                    if (wo.IsOversized() || _allProperties)
                    {
                        _pd = new PropertyDescriptor(t, "AutoWagonOversized", typeof(string),
                            wo.ToString(),
                            new Attribute[] {
                                new BrowsableAttribute(true),
                                new ReadOnlyAttribute(true),
                                new DisplayNameAttribute(ControlMsg.ConsPropertyView_WagonOversize)
                            });
                        td.GetProperties().Add(_pd);
                        _wagonDiff |= SetDifference(_pd, pvuiWagon,
                            wo.ToString() != ((_firstWagon.WagonOversize != null)
                                ? _firstWagon.WagonOversize.ToString() : string.Empty));
                    }

                    // The usage purpose row has no DefaultValue and is compared with the first
                    // wagon by Key text.
                    _pd = new PropertyDescriptor(t, "AutoPurposeWagonUsing", typeof(string),
                        wagon.PurposeWagonUsing.Key,
                        new Attribute[] {
                            new BrowsableAttribute(true),
                            new ReadOnlyAttribute(true),
                            new DisplayNameAttribute(ControlMsg.ConsPropertyView_RsUsedAs)
                        });
                    td.GetProperties().Add(_pd);
                    _wagonDiff |= SetDifference(_pd, pvuiWagon,
                        wagon.PurposeWagonUsing.Key != _firstWagon.PurposeWagonUsing.Key);
                }

                // The wagon's own descriptor is passed on, so cargo rows, or the single "missing"
                // row, appear directly under the wagon.
                CargoesConstruct(wagon, td);
            }
        }

        /// <summary>
        /// Builds the container list on a container-dispatch wagon. It collects one difference flag
        /// per container, marks the differing items, and then marks the list row for differing
        /// content and for a different container count.
        /// </summary>
        private void ContainersConstruct(WagonLight wagon, TypeDescriptor td)
        {
            // This row gets the general category; the next branch decides whether it is visible at
            // all.
            _pd = td.GetProperties().Find("Containers", true) as PropertyDescriptor;
            _pd.Attributes.Add(new CategoryAttribute(ControlMsg.Common_General));

            // An empty container list hides the row entirely, so no flags or count marks are
            // computed.
            if (wagon.Containers.Count == 0)
                _pd.Attributes.Add(new BrowsableAttribute(false), typeof(BrowsableAttribute));
            else
            {
                _pd.Attributes.Add(new TypeConverterAttribute(typeof(ExpandableIEnumerationConverter)));
                _pd.Attributes.Add(new BrowsableAttribute(true), typeof(BrowsableAttribute));
                _pd.Attributes.Add(new DisplayNameAttribute(CodeMsg.Common_Containers));
                _pd.Attributes.Add(new DescriptionAttribute(ControlMsg.ConsPropertyView_ContainerList));
                _pd.Attributes.Add(new EditorAttribute(typeof(ReadOnlyEditor), typeof(UITypeEditor)));

                // One flag per container, filled in iteration order; the j-th flag is later
                // matched to the j-th descriptor the enumeration converter returns, so both must
                // list containers in the same order.
                bool[] different = new bool[wagon.Containers.Count];

                int i = 1;
                foreach (ContainerLight cont in wagon.Containers)
                {
                    // _cntDiff is a per-container accumulator, cleared before each container and
                    // set by ContainerConstruct and by CargoesConstruct for that container's cargo
                    // list.
                    _cntDiff = false;
                    System.ComponentModel.TypeDescriptor.AddAttributes(cont, new Attribute[]
                        { new TypeConverterAttribute(typeof(ExpandableObjectConverter)) });
                    System.ComponentModel.TypeDescriptor.AddAttributes(cont, new Attribute[]
                        { new DisplayNameAttribute(CodeMsg.Common_Container + " " + i) });

                    ContainerConstruct(cont);

                    // i starts at 1, so the flag for container i goes into index i - 1; for
                    // example, the third container's flag lands at index 2.
                    different[i - 1] = _cntDiff;

                    i++;
                }

                // The converter was attached a few lines above, so the cast holds; its descriptors
                // are indexed by position to receive the per-container marks.
                PropertyDescriptorCollection pdc = ((ExpandableIEnumerationConverter)_pd.Converter).GetProperties(wagon.Containers);
                PropertyValueUIItem pvui = new PropertyValueUIItem(_difImage,
                    StateImageItemClicked, ControlMsg.ConsPropertyView_ContainerIsDifferent);
                bool containersDiff = false;
                // pdc[j] gets the difference icon when container j differed, and containersDiff
                // becomes true if any of them did.
                for (int j = 0; j < different.Length; j++)
                    containersDiff |= SetDifference((PropertyDescriptor)pdc[j], pvui, different[j]);

                if (containersDiff)
                {
                    // The rollup item uses the plural text and goes on the Containers row itself.
                    // It is not ORed into _wagonDiff.
                    pvui = new PropertyValueUIItem(_difImage,
                        StateImageItemClicked, ControlMsg.ConsPropertyView_ContainersAreDifferent);
                    SetDifference(_pd, pvui, containersDiff);
                }

                // The count mark is added in addition to any content mark, so one property can
                // carry both icons.
                if (_firstWagon.Containers.Count != wagon.Containers.Count)
                {
                    // The count is compared with the first wagon's container count, so the first
                    // wagon itself never gets this mark.
                    pvui = new PropertyValueUIItem(_difImage,
                        StateImageItemClicked, ControlMsg.ConsPropertyView_ContainersCountDifferent);
                    SetDifference(_pd, pvui, true);
                }
            }
        }

        /// <summary>
        /// Builds one container's rows, compares them with the baseline container chosen below, and
        /// then builds the container's cargo rows, which can also set _cntDiff.
        /// </summary>
        private void ContainerConstruct(ContainerLight container)
        {
            // One difference item is shared by all marks on this container.
            PropertyValueUIItem pvuiCont = new PropertyValueUIItem(_difImage,
                StateImageItemClicked, ControlMsg.ConsPropertyView_ContainerPropDifferent);

            Type t = container.GetType();
            // Every container is compared with the first container of the first wagon; when that
            // wagon holds no containers, the container is compared with itself.
            ContainerLight fc = (_firstWagon.Containers.Count > 0) ? _firstWagon.Containers[0] : container;

            // The container gets its own descriptor, and all its properties are hidden before the
            // chosen rows are revealed.
            TypeDescriptor td = _sesTd.GetTypeDescriptor(container);
            foreach (System.ComponentModel.PropertyDescriptor pd in td.GetProperties())
                pd.Attributes.Add(new BrowsableAttribute(false), typeof(BrowsableAttribute));

            // Ownership uses the Value-0 default pattern and is compared with the baseline
            // container by Key text.
            _pd = new PropertyDescriptor(t, "AutoOwnership", typeof(string),
                container.Ownership.Key,
                new Attribute[] {
                    new BrowsableAttribute(true),
                    new DefaultValueAttribute((container.Ownership.Value == 0) ? container.Ownership.Key : " "),
                    new DisplayNameAttribute(CodeMsg.Cl_Restore_RsOwnership)
                });
            td.GetProperties().Add(_pd);
            _cntDiff |= SetDifference(_pd, pvuiCont, container.Ownership.Key != fc.Ownership.Key);

            if (container.Owner.Value == 1 || _allProperties)
            {
                _pd = new PropertyDescriptor(t, "AutoOwner", typeof(string),
                    container.Owner.Key,
                    new Attribute[] {
                        new BrowsableAttribute(true),
                        new DefaultValueAttribute((container.Owner.Value == 0) ? container.Owner.Key : " "),
                        new DisplayNameAttribute(CodeMsg.Cl_Restore_RsOner)
                    });
                td.GetProperties().Add(_pd);
                _cntDiff |= SetDifference(_pd, pvuiCont, container.Owner.Key != fc.Owner.Key);
            }

            // Shown only for a user-modified container type, or in full mode, with No as the
            // default.
            if (container.RsType.IsUserModified || _allProperties)
            {
                _pd = new PropertyDescriptor(t, "AutoIsUserModified", typeof(string),
                    (container.RsType.IsUserModified) ? CodeMsg.Common_Yes : CodeMsg.Common_No,
                    new Attribute[] {
                        new BrowsableAttribute(true),
                        new DefaultValueAttribute(CodeMsg.Common_No),
                        new DescriptionAttribute(ControlMsg.ConsPropertyView_CustomContType),
                        new DisplayNameAttribute(ControlMsg.ConsPropertyView_Custom)
                    });
                td.GetProperties().Add(_pd);
                _cntDiff |= SetDifference(_pd, pvuiCont,
                    !(container.RsType.IsUserModified == fc.RsType.IsUserModified));
            }

            _pd = td.GetProperties().Find("RegRwAdmin", true) as PropertyDescriptor;
            _pd.Attributes.Add(new DisplayNameAttribute(ControlMsg.ConsPropertyView_Rwregistry), true);
            _pd.Attributes.Add(new BrowsableAttribute(true), typeof(BrowsableAttribute));
            // Registration administration is compared by Value, as it is for wagons.
            _cntDiff |= SetDifference(_pd, pvuiCont, !(container.RegRwAdmin.Value == fc.RegRwAdmin.Value));

            _pd = td.GetProperties().Find("RealFreightCapacity", true) as PropertyDescriptor;
            _pd.Attributes.Add(new DisplayNameAttribute(ControlMsg.ConsPropertyView_LoadCapacityT), true);
            _pd.Attributes.Add(new BrowsableAttribute(true), typeof(BrowsableAttribute));
            _cntDiff |= SetDifference(_pd, pvuiCont,
                !(container.RealFreightCapacity == fc.RealFreightCapacity));

            _pd = td.GetProperties().Find("TareWeight", true) as PropertyDescriptor;
            _pd.Attributes.Add(new DisplayNameAttribute(ControlMsg.ConsPropertyView_TaraWeight), true);
            _pd.Attributes.Add(new BrowsableAttribute(true), typeof(BrowsableAttribute));
            _cntDiff |= SetDifference(_pd, pvuiCont, !(container.TareWeight == fc.TareWeight));

            // The container's descriptor is passed on, so cargo rows appear under the container. A
            // differing cargo list sets _cntDiff before ContainersConstruct copies it.
            CargoesConstruct(container, td);
        }

        /// <summary>
        /// Shows a box's cargoes either as a single "missing" text row or as a numbered, expandable
        /// list. It builds each cargo's rows, marks cargoes that differ from the baseline, and
        /// passes the mark up to the box.
        /// </summary>
        private void CargoesConstruct(BoxBaseLight box, TypeDescriptor td)
        {
            // A list with one empty cargo is treated like no cargo and shown as the single
            // "missing" text instead of an expandable list.
            if (box.Cargoes.Count == 0 ||
                box.Cargoes.Count == 1 && box.Cargoes[0].IsEmpty())
            {
                // The computed row is owned by the box's runtime type, so it is added alongside
                // that wagon's or container's other rows.
                _pd = new PropertyDescriptor(box.GetType(), "AutoCargoes", typeof(string),
                    CodeMsg.fAboutLicense_Missing,
                    new Attribute[] {
                        new BrowsableAttribute(true),
                        new DisplayNameAttribute(CodeMsg.Common_Cargo)
                    });
                td.GetProperties().Add(_pd);
            }
            else
            {
                // The Cargoes row is looked up only in the list case; in the empty case it stays
                // hidden from the blanket pass.
                _pd = td.GetProperties().Find("Cargoes", true) as PropertyDescriptor;
                _pd.Attributes.Add(new TypeConverterAttribute(typeof(ExpandableIEnumerationConverter)));
                _pd.Attributes.Add(new BrowsableAttribute(true), typeof(BrowsableAttribute));
                _pd.Attributes.Add(new DisplayNameAttribute(ControlMsg.Common_Cargoes));
                _pd.Attributes.Add(new DescriptionAttribute(ControlMsg.Common_CargoList));
                _pd.Attributes.Add(new EditorAttribute(typeof(ReadOnlyEditor), typeof(UITypeEditor)));

                // One flag per cargo, in iteration order, matched by position to the descriptors
                // from the enumeration converter below.
                bool[] different = new bool[box.Cargoes.Count];

                int i = 1;

                TypeDescriptor itd = _sesTd.GetTypeDescriptor(box.Cargoes);

                foreach (CargoLight cg in box.Cargoes)
                {
                    // _firstCargo is set once per consignment and reset whenever a new consignment
                    // or null is passed to SetConsignment, so every cargo in every wagon and
                    // container is compared against the very first cargo met during the walk.
                    if (_firstCargo == null)
                        _firstCargo = cg;

                    // _cargoDiff is cleared per cargo; CargoConstruct ORs each field comparison
                    // into it.
                    _cargoDiff = false;
                    // Each cargo gets instance-level converter, label and self-default attributes.
                    // This makes it expandable, numbered as "Cargo 1", "Cargo 2" and so on, and
                    // not drawn in bold as a whole.
                    System.ComponentModel.TypeDescriptor.AddAttributes(cg,
                        new Attribute[] { new TypeConverterAttribute(typeof(ExpandableObjectConverter)) });
                    System.ComponentModel.TypeDescriptor.AddAttributes(cg,
                        new Attribute[] { new DisplayNameAttribute(CodeMsg.Common_Cargo + " " + i) });
                    System.ComponentModel.TypeDescriptor.AddAttributes(cg,
                        new Attribute[] { new DefaultValueAttribute(cg) });

                    // CargoConstruct builds this cargo's rows and sets _cargoDiff. The very first
                    // cargo is compared with itself, because it was just stored as the baseline.
                    CargoConstruct(cg);

                    different[i - 1] = _cargoDiff;

                    i++;
                }

                // CargoConstruct has moved _pd to the cargoes' own fields.
                _pd = td.GetProperties().Find("Cargoes", true) as PropertyDescriptor;
                // The cast holds because the converter was added to this row above. Descriptor j
                // belongs to cargo j only if the converter lists cargoes in the same order as the
                // foreach loop.
                PropertyDescriptorCollection pdc =
                    ((ExpandableIEnumerationConverter)_pd.Converter).GetProperties(box.Cargoes);
                PropertyValueUIItem pvui = new PropertyValueUIItem(_difImage,
                    StateImageItemClicked, ControlMsg.ConsPropertyView_CargoDifferent);
                // cargoDif becomes true if any cargo slot was marked. Only then does the list row
                // get the plural mark.
                bool cargoDif = false;
                for (int j = 0; j < different.Length; j++)
                    cargoDif |= SetDifference((PropertyDescriptor)pdc[j], pvui, different[j]);

                if (cargoDif)
                {
                    pvui = new PropertyValueUIItem(_difImage,
                        StateImageItemClicked, ControlMsg.ConsPropertyView_DifferencesCargo);
                    SetDifference(_pd, pvui, cargoDif);
                    // A differing cargo list also marks the owning container or wagon as
                    // different, so the mark propagates up one level.
                    if (box is ContainerLight)
                        _cntDiff = true;
                    else
                        _wagonDiff = true;
                }
            }
        }

        /// <summary>
        /// Builds one cargo's rows on its own descriptor and compares each with _firstCargo. Some
        /// pairs of effective and directory values also get an attention mark on the effective row
        /// when they disagree.
        /// </summary>
        private void CargoConstruct(CargoLight cg)
        {
            // Empty cargoes get no fields, so they never set _cargoDiff and never become the basis
            // of a field comparison beyond being _firstCargo.
            if (!cg.IsEmpty())
            {
                // Two items are used: the difference icon for "differs from the first cargo", and
                // the attention icon for "effective value differs from the directory value".
                PropertyValueUIItem pvuiCgDif = new PropertyValueUIItem(_difImage,
                    StateImageItemClicked, ControlMsg.ConsPropertyView_CargoPropDifferent);
                PropertyValueUIItem pvuiDefDif = new PropertyValueUIItem(_attImage,
                    StateImageItemClicked, ControlMsg.ConsPropertyView_DefValueDifferent);

                Type t = typeof(CargoLight);

                // The cargo's descriptor has all its properties hidden first, like every other
                // nested object in the tree.
                TypeDescriptor td = _sesTd.GetTypeDescriptor(cg);
                foreach (System.ComponentModel.PropertyDescriptor pd in td.GetProperties())
                    pd.Attributes.Add(new BrowsableAttribute(false), typeof(BrowsableAttribute));

                _pd = td.GetProperties().Find("EtsngCode", true) as PropertyDescriptor;
                _pd.Attributes.Add(new DisplayNameAttribute(CodeMsg.Common_ETSNG), true);
                _pd.Attributes.Add(new BrowsableAttribute(true), typeof(BrowsableAttribute));
                _pd.Attributes.Add(new DefaultValueAttribute(cg.EtsngCode));
                // Each comparison checks _firstCargo for null first. After CargoesConstruct has
                // run at least once in this walk, it is already set.
                if (_firstCargo != null)
                    _cargoDiff |= SetDifference(_pd, pvuiCgDif, !(cg.EtsngCode == _firstCargo.EtsngCode));

                _pd = td.GetProperties().Find("EtsngName", true) as PropertyDescriptor;
                _pd.Attributes.Add(new DisplayNameAttribute(CodeMsg.Common_ETSNG + " " + ControlMsg.Common_Name.ToLower()));
                _pd.Attributes.Add(new BrowsableAttribute(true), typeof(BrowsableAttribute));
                _pd.Attributes.Add(new DefaultValueAttribute(cg.EtsngName));
                if (_firstCargo != null)
                    _cargoDiff |= SetDifference(_pd, pvuiCgDif, cg.EtsngName != _firstCargo.EtsngName);

                // This row's default equals its own Key, so it is never drawn in bold. The
                // comparison with the first cargo uses Value, not Key.
                _pd = new PropertyDescriptor(t, "AutoEtsngRwAdmin", typeof(string),
                    cg.EtsngRwAdmin.Key,
                    new Attribute[] {
                        new BrowsableAttribute(true),
                        new DefaultValueAttribute(cg.EtsngRwAdmin.Key),
                        new DescriptionAttribute(ControlMsg.ConsPropertyView_EtsngRwAdmin),
                        new DisplayNameAttribute(CodeMsg.Cl_Restore_RwAdminEtsng)
                    });
                td.GetProperties().Add(_pd);
                if (_firstCargo != null)
                    _cargoDiff |= SetDifference(_pd,pvuiCgDif,
                        !(cg.EtsngRwAdmin.Value == _firstCargo.EtsngRwAdmin.Value));

                // GNG code and name follow the ETSNG pattern: default equal to self, and compared
                // with the first cargo.
                _pd = td.GetProperties().Find("GngCode", true) as PropertyDescriptor;
                _pd.Attributes.Add(new DisplayNameAttribute(CodeMsg.Common_GNG), true);
                _pd.Attributes.Add(new BrowsableAttribute(true), typeof(BrowsableAttribute));
                _pd.Attributes.Add(new DefaultValueAttribute(cg.GngCode));
                if (_firstCargo != null)
                    _cargoDiff |= SetDifference(_pd, pvuiCgDif, !(cg.GngCode == _firstCargo.GngCode));

                _pd = td.GetProperties().Find("GngName", true) as PropertyDescriptor;
                _pd.Attributes.Add(new DisplayNameAttribute(CodeMsg.Common_GNG + " " + ControlMsg.Common_Name.ToLower()));
                _pd.Attributes.Add(new BrowsableAttribute(true), typeof(BrowsableAttribute));
                _pd.Attributes.Add(new DefaultValueAttribute(cg.GngName));
                if (_firstCargo != null)
                    _cargoDiff |= SetDifference(_pd, pvuiCgDif, cg.GngName != _firstCargo.GngName);

                // Hazard rows appear only when any of the five danger fields is non-zero, or in
                // full mode.
                if (cg.DangerClass != 0 || cg.DangerSubClass != 0 ||
                    cg.EtsngDangerClass != 0 || cg.EtsngDangerSubClass != 0 ||
                    cg.DangerUnCode != 0 || _allProperties)
                {
                    // The default is the empty string, so any non-empty hazard text is drawn in
                    // bold.
                    _pd = new PropertyDescriptor(t, "AutoDangerClass", typeof(string),
                        cg.DangerToString(),
                        new Attribute[] {
                            new BrowsableAttribute(true),
                            new DefaultValueAttribute(string.Empty),
                            new DescriptionAttribute(ControlMsg.ConsPropertyView_HazardClassCalculation), 
                            new DisplayNameAttribute(ControlMsg.ConsPropertyView_HazardClass)
                        });
                    td.GetProperties().Add(_pd);
                    if (_firstCargo != null)
                        _cargoDiff |= SetDifference(_pd, pvuiCgDif,
                            cg.DangerToString() != _firstCargo.DangerToString());

                    // The directory hazard class is shown when it differs from the cargo's own
                    // class, when it differs from the first cargo's, or in full mode; the
                    // attention mark goes on the previous descriptor, the effective hazard class,
                    // and only when the two classes differ.
                    if (cg.EtsngDangerToString() != cg.DangerToString() ||
                        cg.EtsngDangerToString() != _firstCargo.EtsngDangerToString() || _allProperties)
                    {
                        // Here _pd still holds the AutoDangerClass descriptor, so the
                        // default-difference mark is attached to the effective value, not to the
                        // directory row created below.
                        SetDifference(_pd, pvuiDefDif, cg.EtsngDangerToString() != cg.DangerToString());

                        _pd = new PropertyDescriptor(t, "AutoEtsngDangerClass", typeof(string),
                            cg.EtsngDangerToString(),
                            new Attribute[] {
                                new BrowsableAttribute(true),
                                new DefaultValueAttribute(cg.EtsngDangerToString()),
                                new DescriptionAttribute(ControlMsg.ConsPropertyView_HazardClassCodeEtsng), 
                                new DisplayNameAttribute(ControlMsg.ConsPropertyView_HazardClassEtsng)
                            });
                        td.GetProperties().Add(_pd);
                        if (_firstCargo != null)
                            _cargoDiff |= SetDifference(_pd, pvuiCgDif,
                                cg.EtsngDangerToString() != _firstCargo.EtsngDangerToString());
                    }

                    // The UN code row is revealed inside the hazard block, so it stays hidden for
                    // cargoes with no danger fields set outside full mode.
                    _pd = td.GetProperties().Find("DangerUnCode", true) as PropertyDescriptor;
                    _pd.Attributes.Add(new DisplayNameAttribute(ControlMsg.ConsPropertyView_HazardCodeUN));
                    _pd.Attributes.Add(new DescriptionAttribute(ControlMsg.ConsPropertyView_HazardCodeUNClassifier));
                    _pd.Attributes.Add(new BrowsableAttribute(true), typeof(BrowsableAttribute));
                    _pd.Attributes.Add(new DefaultValueAttribute(cg.DangerUnCode));
                    if (_firstCargo != null)
                        _cargoDiff |= SetDifference(_pd, pvuiCgDif, !(cg.DangerUnCode == _firstCargo.DangerUnCode));
                }

                // The default is built from the same flag as the value, so this row is never drawn
                // in bold; only the difference icon shows a mismatch.
                _pd = new PropertyDescriptor(t, "AutoCargoBulk", typeof(string),
                    cg.CargoBulk ? CodeMsg.Common_Yes : CodeMsg.Common_No,
                    new Attribute[] {
                        new BrowsableAttribute(true),
                        new DefaultValueAttribute(cg.CargoBulk ? CodeMsg.Common_Yes : CodeMsg.Common_No),
                        new DisplayNameAttribute(ControlMsg.ConsPropertyView_CargoBulk)
                    });
                td.GetProperties().Add(_pd);
                if (_firstCargo != null)
                    _cargoDiff |= SetDifference(_pd,pvuiCgDif, !(cg.CargoBulk == _firstCargo.CargoBulk));

                // Perishable follows the same pattern as bulk: a self-default and a comparison
                // with the first cargo.
                _pd = new PropertyDescriptor(t, "AutoCargoPerishable", typeof(string),
                    cg.CargoPerishable ? CodeMsg.Common_Yes : CodeMsg.Common_No,
                    new Attribute[] {
                        new BrowsableAttribute(true),
                        new DefaultValueAttribute(cg.CargoPerishable ? CodeMsg.Common_Yes : CodeMsg.Common_No),
                        new DisplayNameAttribute(ControlMsg.ConsPropertyView_CargoPerishable)
                    });
                td.GetProperties().Add(_pd);
                if (_firstCargo != null)
                    _cargoDiff |= SetDifference(_pd, pvuiCgDif,
                        !(cg.CargoPerishable == _firstCargo.CargoPerishable));

                // Precooling is shown only for perishable cargo, or in full mode.
                if (cg.CargoPerishable || _allProperties)
                {
                    _pd = new PropertyDescriptor(t, "AutoCargoPreсooling", typeof(string),
                        cg.CargoPrecooling ? CodeMsg.Common_Yes : CodeMsg.Common_No,
                        new Attribute[] {
                            new BrowsableAttribute(true), 
                            new DefaultValueAttribute(cg.CargoPrecooling ? CodeMsg.Common_Yes : CodeMsg.Common_No),
                            new DescriptionAttribute(ControlMsg.ConsPropertyView_CargoPrecooling), 
                            new DisplayNameAttribute(ControlMsg.ConsPropertyView_CargoWithCooling)
                        });
                    td.GetProperties().Add(_pd);
                    if (_firstCargo != null)
                        _cargoDiff |= SetDifference(_pd, pvuiCgDif,
                            !(cg.CargoPrecooling == _firstCargo.CargoPrecooling));
                }

                // A missing oversize is replaced with an empty object, and the first cargo's
                // missing oversize compares as the empty string, the same as for wagons.
                OversizeLight coo = (cg.Oversize != null) ? cg.Oversize : new OversizeLight();
                if (coo.IsOversized() || _allProperties)
                {
                    _pd = new PropertyDescriptor(t, "AutoOversized", typeof(string),
                        coo.ToString(),
                        new Attribute[] {
                            new BrowsableAttribute(true), 
                            new DisplayNameAttribute(CodeMsg.Cl_Oversize_Oversize)
                        });
                    td.GetProperties().Add(_pd);
                    if (_firstCargo != null)
                        _cargoDiff |= SetDifference(_pd, pvuiCgDif, coo.ToString() != (
                            (_firstCargo.Oversize != null) ? _firstCargo.Oversize.ToString() : string.Empty));
                }

                // The effective tariff class has no DefaultValue; it is marked only by the
                // difference and attention icons.
                _pd = td.GetProperties().Find("TariffClass", true) as PropertyDescriptor;
                _pd.Attributes.Add(new DisplayNameAttribute(ControlMsg.ConsPropertyView_ClassEtsng));
                _pd.Attributes.Add(new BrowsableAttribute(true), typeof(BrowsableAttribute));
                if (_firstCargo != null)
                    _cargoDiff |= SetDifference(_pd, pvuiCgDif, !(cg.TariffClass == _firstCargo.TariffClass));

                // This block reads _firstCargo without a null check, unlike the comparisons around
                // it; it relies on the loop in CargoesConstruct having set _firstCargo before
                // CargoConstruct is called.
                if (cg.TariffClass != cg.EtsngTariffClass || _allProperties ||
                    cg.EtsngTariffClass != _firstCargo.EtsngTariffClass)
                {
                    // Here _pd is still TariffClass; the mark must be set before _pd is reassigned
                    // to EtsngTariffClass on the next line.
                    SetDifference(_pd, pvuiDefDif, cg.TariffClass != cg.EtsngTariffClass);
                    _pd = td.GetProperties().Find("EtsngTariffClass", true) as PropertyDescriptor;
                    _pd.Attributes.Add(new DisplayNameAttribute(ControlMsg.ConsPropertyView_ClassEtsngByCode));
                    _pd.Attributes.Add(new DescriptionAttribute(ControlMsg.ConsPropertyView_CassEtsngByDirectory));
                    _pd.Attributes.Add(new BrowsableAttribute(true), typeof(BrowsableAttribute));
                    _pd.Attributes.Add(new DefaultValueAttribute(cg.EtsngTariffClass));
                    if (_firstCargo != null)
                        _cargoDiff |= SetDifference(_pd, pvuiCgDif,
                            !(cg.EtsngTariffClass == _firstCargo.EtsngTariffClass));
                }

                // The effective ETT value keeps a self-default and is compared with the first
                // cargo.
                _pd = td.GetProperties().Find("Ett", true) as PropertyDescriptor;
                _pd.Attributes.Add(new DisplayNameAttribute(ControlMsg.ConsPropertyView_CassEtt));
                _pd.Attributes.Add(new BrowsableAttribute(true), typeof(BrowsableAttribute));
                _pd.Attributes.Add(new DefaultValueAttribute(cg.Ett));
                if (_firstCargo != null)
                    _cargoDiff |= SetDifference(_pd, pvuiCgDif, cg.Ett != _firstCargo.Ett);
                
                if (cg.Ett != cg.GngEtt || cg.GngEtt != _firstCargo.GngEtt || _allProperties)
                {
                    // Here _pd is still Ett; the mark must be set before _pd is reassigned to
                    // GngEtt.
                    SetDifference(_pd, pvuiDefDif, cg.Ett != cg.GngEtt);
                    _pd = td.GetProperties().Find("GngEtt", true) as PropertyDescriptor;
                    _pd.Attributes.Add(new DisplayNameAttribute(ControlMsg.ConsPropertyView_CassEttByCode));
                    _pd.Attributes.Add(new DescriptionAttribute(ControlMsg.ConsPropertyView_CassEttByDirectory));
                    _pd.Attributes.Add(new BrowsableAttribute(true), typeof(BrowsableAttribute));
                    _pd.Attributes.Add(new DefaultValueAttribute(cg.GngEtt));
                    if (_firstCargo != null)
                        _cargoDiff |= SetDifference(_pd, pvuiCgDif, cg.GngEtt != _firstCargo.GngEtt);
                }

                // Real weight is revealed with a self-default but is not compared with the first
                // cargo.
                _pd = td.GetProperties().Find("RealWeight", true) as PropertyDescriptor;
                _pd.Attributes.Add(new DisplayNameAttribute(ControlMsg.ConsPropertyView_LoadWeightT));
                _pd.Attributes.Add(new BrowsableAttribute(true), typeof(BrowsableAttribute));
                _pd.Attributes.Add(new DefaultValueAttribute(cg.RealWeight));

                // A minimum weight of 0 is shown as the load-capacity text, which is also the
                // default. So 0 is not drawn in bold, while a minimum of 60 shows "60" in bold.
                _pd = new PropertyDescriptor(t, "AutoWeightMin", typeof(string),
                        (cg.WeightMin == 0) ? ControlMsg.ConsPropertyView_LoadCapacity : cg.WeightMin.ToString(),
                    new Attribute[] {
                        new BrowsableAttribute(true),
                        new DefaultValueAttribute(ControlMsg.ConsPropertyView_LoadCapacity),
                        new DisplayNameAttribute(ControlMsg.ConsPropertyView_MinWeight)
                    });
                td.GetProperties().Add(_pd);
                if (_firstCargo != null)
                    _cargoDiff |= SetDifference(_pd, pvuiCgDif, !(cg.WeightMin == _firstCargo.WeightMin));

                if (cg.WeightMin != cg.EtsngWeightMin || cg.EtsngWeightMin != _firstCargo.EtsngWeightMin || _allProperties)
                {
                    // Here _pd is still AutoWeightMin; marking before the reassignment keeps the
                    // attention icon on the effective minimum weight.
                    SetDifference(_pd, pvuiDefDif, !(cg.WeightMin == cg.EtsngWeightMin));

                    // The directory minimum weight uses the same zero-to-text rule, and its
                    // default equals its own text, so this row is never drawn in bold.
                    _pd = new PropertyDescriptor(t, "AutoEtsngWeightMin", typeof(string),
                        (cg.EtsngWeightMin == 0) ? ControlMsg.ConsPropertyView_LoadCapacity : cg.EtsngWeightMin.ToString(),
                        new Attribute[] {
                            new BrowsableAttribute(true),
                            new DefaultValueAttribute((cg.EtsngWeightMin == 0) ? ControlMsg.ConsPropertyView_LoadCapacity : cg.EtsngWeightMin.ToString()),
                            new DescriptionAttribute(ControlMsg.ConsPropertyView_MinWeightByDirectory),
                            new DisplayNameAttribute(ControlMsg.ConsPropertyView_MinWeightByCode)
                        });
                    td.GetProperties().Add(_pd);
                    if (_firstCargo != null)
                        _cargoDiff |= SetDifference(_pd, pvuiCgDif,
                            !(cg.EtsngWeightMin == _firstCargo.EtsngWeightMin));
                }
            }
        }

        // Private Services ------------------------------------------------------------------------

        /// <summary>Установка описания различий свойства</summary>
        private bool SetDifference(PropertyDescriptor pd, PropertyValueUIItem pvui, bool difference)
        {
            // Adds the state icon only when there is a difference and returns the flag, so callers
            // can OR results into an accumulator.
            if (difference) pd.StateItems.Add(pvui);
            return difference;
        }

        /// <summary>Получить строку представления оценки</summary>
        private string EstimationToString(ConsCargoEstimationLight estimation)
        {
            // An empty estimation yields the "not declared" text; otherwise value and
            // abbreviation, e.g. 1500 and its currency abbreviation give "1500 abbr".
            if (!estimation.IsEmpty())
                return string.Format("{0} {1}", estimation.Value, estimation.Abbreviation);

            return ControlMsg.ConsPropertyView_NotDeclared;
        }

        /// <summary>
        /// Clears the session descriptors and then releases the designer components.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Clearing removes the session descriptors and attributes built for the last
                // consignment.
                _sesTd.Clear();
            }

            // The designer's components container is disposed only on an explicit dispose, and
            // only if it was created.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The base call always runs last, whether or not disposing is true.
            base.Dispose(disposing);
        }
    }
}
