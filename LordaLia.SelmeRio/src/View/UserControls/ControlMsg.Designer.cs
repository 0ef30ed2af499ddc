namespace LordaLia.SelmeRio.View.UserControls {
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и пр.
    /// </summary>
    // Этот класс создан автоматически классом StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или убрать член, измените файл .ResX и снова запустите ResGen
    // с параметром /str или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class ControlMsg {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ControlMsg() {
        }
        
        /// <summary>
        ///   Возвращает кэшированный экземпляр ResourceManager, использованный этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("LordaLia.SelmeRio.View.UserControls.ControlMsg", typeof(ControlMsg).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Перезаписывает свойство CurrentUICulture текущего потока для всех
        ///   обращений к ресурсу с помощью этого класса ресурса со строгой типизацией.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string Common_AreYouSure {
            get {
                return ResourceManager.GetString("Common_AreYouSure", resourceCulture);
            }
        }
        
        internal static string Common_Attention {
            get {
                return ResourceManager.GetString("Common_Attention", resourceCulture);
            }
        }
        
        internal static string Common_Cargoes {
            get {
                return ResourceManager.GetString("Common_Cargoes", resourceCulture);
            }
        }
        
        internal static string Common_CargoList {
            get {
                return ResourceManager.GetString("Common_CargoList", resourceCulture);
            }
        }
        
        internal static string Common_Changed {
            get {
                return ResourceManager.GetString("Common_Changed", resourceCulture);
            }
        }
        
        internal static string Common_CoeffList {
            get {
                return ResourceManager.GetString("Common_CoeffList", resourceCulture);
            }
        }
        
        internal static string Common_CoeffListDesc {
            get {
                return ResourceManager.GetString("Common_CoeffListDesc", resourceCulture);
            }
        }
        
        internal static string Common_CoeffShort {
            get {
                return ResourceManager.GetString("Common_CoeffShort", resourceCulture);
            }
        }
        
        internal static string Common_Composition {
            get {
                return ResourceManager.GetString("Common_Composition", resourceCulture);
            }
        }
        
        internal static string Common_DeclaredValue {
            get {
                return ResourceManager.GetString("Common_DeclaredValue", resourceCulture);
            }
        }
        
        internal static string Common_Description {
            get {
                return ResourceManager.GetString("Common_Description", resourceCulture);
            }
        }
        
        internal static string Common_Evaluation {
            get {
                return ResourceManager.GetString("Common_Evaluation", resourceCulture);
            }
        }
        
        internal static string Common_General {
            get {
                return ResourceManager.GetString("Common_General", resourceCulture);
            }
        }
        
        internal static string Common_InputError {
            get {
                return ResourceManager.GetString("Common_InputError", resourceCulture);
            }
        }
        
        internal static string Common_InputStringErr {
            get {
                return ResourceManager.GetString("Common_InputStringErr", resourceCulture);
            }
        }
        
        internal static string Common_Name {
            get {
                return ResourceManager.GetString("Common_Name", resourceCulture);
            }
        }
        
        internal static string Common_RialDistance {
            get {
                return ResourceManager.GetString("Common_RialDistance", resourceCulture);
            }
        }
        
        internal static string Common_Route {
            get {
                return ResourceManager.GetString("Common_Route", resourceCulture);
            }
        }
        
        internal static string Common_RouteSegments {
            get {
                return ResourceManager.GetString("Common_RouteSegments", resourceCulture);
            }
        }
        
        internal static string Common_RouteStations {
            get {
                return ResourceManager.GetString("Common_RouteStations", resourceCulture);
            }
        }
        
        internal static string Common_RwAdminCode {
            get {
                return ResourceManager.GetString("Common_RwAdminCode", resourceCulture);
            }
        }
        
        internal static string Common_Segment {
            get {
                return ResourceManager.GetString("Common_Segment", resourceCulture);
            }
        }
        
        internal static string Common_SpecialConditions {
            get {
                return ResourceManager.GetString("Common_SpecialConditions", resourceCulture);
            }
        }
        
        internal static string Common_Station {
            get {
                return ResourceManager.GetString("Common_Station", resourceCulture);
            }
        }
        
        internal static string Common_StnEntry {
            get {
                return ResourceManager.GetString("Common_StnEntry", resourceCulture);
            }
        }
        
        internal static string Common_StnExit {
            get {
                return ResourceManager.GetString("Common_StnExit", resourceCulture);
            }
        }
        
        internal static string Common_StnExp {
            get {
                return ResourceManager.GetString("Common_StnExp", resourceCulture);
            }
        }
        
        internal static string Common_StnPort {
            get {
                return ResourceManager.GetString("Common_StnPort", resourceCulture);
            }
        }
        
        internal static string Common_TariffDistance {
            get {
                return ResourceManager.GetString("Common_TariffDistance", resourceCulture);
            }
        }
        
        internal static string Common_Wagon {
            get {
                return ResourceManager.GetString("Common_Wagon", resourceCulture);
            }
        }
        
        internal static string ConsPropertyView_ActualDate {
            get {
                return ResourceManager.GetString("ConsPropertyView_ActualDate", resourceCulture);
            }
        }
        
        internal static string ConsPropertyView_AddEquipOversize {
            get {
                return ResourceManager.GetString("ConsPropertyView_AddEquipOversize", resourceCulture);
            }
        }
        
        internal static string ConsPropertyView_AddEquipWeight {
            get {
                return ResourceManager.GetString("ConsPropertyView_AddEquipWeight", resourceCulture);
            }
        }
        
        internal static string ConsPropertyView_AfterSpraying {
            get {
                return ResourceManager.GetString("ConsPropertyView_AfterSpraying", resourceCulture);
            }
        }
        
        internal static string ConsPropertyView_AxlesCount {
            get {
                return ResourceManager.GetString("ConsPropertyView_AxlesCount", resourceCulture);
            }
        }
        
        internal static string ConsPropertyView_CargoBulk {
            get {
                return ResourceManager.GetString("ConsPropertyView_CargoBulk", resourceCulture);
            }
        }
        
        internal static string ConsPropertyView_CargoDifferent {
            get {
                return ResourceManager.GetString("ConsPropertyView_CargoDifferent", resourceCulture);
            }
        }
        
        internal static string ConsPropertyView_CargoPerishable {
            get {
                return ResourceManager.GetString("ConsPropertyView_CargoPerishable", resourceCulture);
            }
        }
        
        internal static string ConsPropertyView_CargoPrecooling {
            get {
                return ResourceManager.GetString("ConsPropertyView_CargoPrecooling", resourceCulture);
            }
        }
        
        internal static string ConsPropertyView_CargoPropDifferent {
            get {
                return ResourceManager.GetString("ConsPropertyView_CargoPropDifferent", resourceCulture);
            }
        }
        
        internal static string ConsPropertyView_CargoWithCooling {
            get {
                return ResourceManager.GetString("ConsPropertyView_CargoWithCooling", resourceCulture);
            }
        }
        
        internal static string ConsPropertyView_CassEtsngByDirectory {
            get {
                return ResourceManager.GetString("ConsPropertyView_CassEtsngByDirectory", resourceCulture);
            }
        }
        
        internal static string ConsPropertyView_CassEtt {
            get {
                return ResourceManager.GetString("ConsPropertyView_CassEtt", resourceCulture);
            }
        }
        
        internal static string ConsPropertyView_CassEttByCode {
            get {
                return ResourceManager.GetString("ConsPropertyView_CassEttByCode", resourceCulture);
            }
        }
        
        internal static string ConsPropertyView_CassEttByDirectory {
            get {
                return ResourceManager.GetString("ConsPropertyView_CassEttByDirectory", resourceCulture);
            }
        }
        
        internal static string ConsPropertyView_ClassEtsng {
            get {
                return ResourceManager.GetString("ConsPropertyView_ClassEtsng", resourceCulture);
            }
        }
        
        internal static string ConsPropertyView_ClassEtsngByCode {
            get {
                return ResourceManager.GetString("ConsPropertyView_ClassEtsngByCode", resourceCulture);
            }
        }
        
        internal static string ConsPropertyView_CoeffByDefault {
            get {
                return ResourceManager.GetString("ConsPropertyView_CoeffByDefault", resourceCulture);
            }
        }
        
        internal static string ConsPropertyView_ContainerIsDifferent {
            get {
                return ResourceManager.GetString("ConsPropertyView_ContainerIsDifferent", resourceCulture);
            }
        }
        
        internal static string ConsPropertyView_ContainerList {
            get {
                return ResourceManager.GetString("ConsPropertyView_ContainerList", resourceCulture);
            }
        }
        
        internal static string ConsPropertyView_ContainerPropDifferent {
            get {
                return ResourceManager.GetString("ConsPropertyView_ContainerPropDifferent", resourceCulture);
            }
        }
        
        internal static string ConsPropertyView_ContainersAreDifferent {
            get {
                return ResourceManager.GetString("ConsPropertyView_ContainersAreDifferent", resourceCulture);
            }
        }
        
        internal static string ConsPropertyView_ContainersCountDifferent {
            get {
                return ResourceManager.GetString("ConsPropertyView_ContainersCountDifferent", resourceCulture);
            }
        }
        
        internal static string ConsPropertyView_ContductorsCount {
            get {
                return ResourceManager.GetString("ConsPropertyView_ContductorsCount", resourceCulture);
            }
        }
        
        internal static string ConsPropertyView_CountryDestination {
            get {
                return ResourceManager.GetString("ConsPropertyView_CountryDestination", resourceCulture);
            }
        }
        
        internal static string ConsPropertyView_CountryIsTAmember {
            get {
                return ResourceManager.GetString("ConsPropertyView_CountryIsTAmember", resourceCulture);
            }
        }
        
        internal static string ConsPropertyView_CreationData {
            get {
                return ResourceManager.GetString("ConsPropertyView_CreationData", resourceCulture);
            }
        }
        
        internal static string ConsPropertyView_CuntryDeparture {
            get {
                return ResourceManager.GetString("ConsPropertyView_CuntryDeparture", resourceCulture);
            }
        }
        
        internal static string ConsPropertyView_Custom {
            get {
                return ResourceManager.GetString("ConsPropertyView_Custom", resourceCulture);
            }
        }
        
        internal static string ConsPropertyView_CustomContType {
            get {
                return ResourceManager.GetString("ConsPropertyView_CustomContType", resourceCulture);
            }
        }
        
        internal static string ConsPropertyView_CustomRsType {
            get {
                return ResourceManager.GetString("ConsPropertyView_CustomRsType", resourceCulture);
            }
        }
        
        internal static string ConsPropertyView_DataDate {
            get {
                return ResourceManager.GetString("ConsPropertyView_DataDate", resourceCulture);
            }
        }
        
        internal static string ConsPropertyView_DeclaredCargoValue {
            get {
                return ResourceManager.GetString("ConsPropertyView_DeclaredCargoValue", resourceCulture);
            }
        }
        
        internal static string ConsPropertyView_DefValueDifferent {
            get {
                return ResourceManager.GetString("ConsPropertyView_DefValueDifferent", resourceCulture);
            }
        }
        
        internal static string ConsPropertyView_DifferencesCargo {
            get {
                return ResourceManager.GetString("ConsPropertyView_DifferencesCargo", resourceCulture);
            }
        }
        
        internal static string ConsPropertyView_Different {
            get {
                return ResourceManager.GetString("ConsPropertyView_Different", resourceCulture);
            }
        }
        
        internal static string ConsPropertyView_DistanceCodeName {
            get {
                return ResourceManager.GetString("ConsPropertyView_DistanceCodeName", resourceCulture);
            }
        }
        
        internal static string ConsPropertyView_DocCreationData {
            get {
                return ResourceManager.GetString("ConsPropertyView_DocCreationData", resourceCulture);
            }
        }
        
        internal static string ConsPropertyView_EarchGroup {
            get {
                return ResourceManager.GetString("ConsPropertyView_EarchGroup", resourceCulture);
            }
        }
        
        internal static string ConsPropertyView_EtsngRwAdmin {
            get {
                return ResourceManager.GetString("ConsPropertyView_EtsngRwAdmin", resourceCulture);
            }
        }
        
        internal static string ConsPropertyView_ExtDescription {
            get {
                return ResourceManager.GetString("ConsPropertyView_ExtDescription", resourceCulture);
            }
        }
        
        internal static string ConsPropertyView_FPauto {
            get {
                return ResourceManager.GetString("ConsPropertyView_FPauto", resourceCulture);
            }
        }
        
        internal static string ConsPropertyView_FPautoDisable {
            get {
                return ResourceManager.GetString("ConsPropertyView_FPautoDisable", resourceCulture);
            }
        }
        
        internal static string ConsPropertyView_FrameLenght {
            get {
                return ResourceManager.GetString("ConsPropertyView_FrameLenght", resourceCulture);
            }
        }
        
        internal static string ConsPropertyView_HazardClass {
            get {
                return ResourceManager.GetString("ConsPropertyView_HazardClass", resourceCulture);
            }
        }
        
        internal static string ConsPropertyView_HazardClassCalculation {
            get {
                return ResourceManager.GetString("ConsPropertyView_HazardClassCalculation", resourceCulture);
            }
        }
        
        internal static string ConsPropertyView_HazardClassCodeEtsng {
            get {
                return ResourceManager.GetString("ConsPropertyView_HazardClassCodeEtsng", resourceCulture);
            }
        }
        
        internal static string ConsPropertyView_HazardClassEtsng {
            get {
                return ResourceManager.GetString("ConsPropertyView_HazardClassEtsng", resourceCulture);
            }
        }
        
        internal static string ConsPropertyView_HazardCodeUN {
            get {
                return ResourceManager.GetString("ConsPropertyView_HazardCodeUN", resourceCulture);
            }
        }
        
        internal static string ConsPropertyView_HazardCodeUNClassifier {
            get {
                return ResourceManager.GetString("ConsPropertyView_HazardCodeUNClassifier", resourceCulture);
            }
        }
        
        internal static string ConsPropertyView_KitPerWagon {
            get {
                return ResourceManager.GetString("ConsPropertyView_KitPerWagon", resourceCulture);
            }
        }
        
        internal static string ConsPropertyView_ListRouteSegments {
            get {
                return ResourceManager.GetString("ConsPropertyView_ListRouteSegments", resourceCulture);
            }
        }
        
        internal static string ConsPropertyView_LoadCapacity {
            get {
                return ResourceManager.GetString("ConsPropertyView_LoadCapacity", resourceCulture);
            }
        }
        
        internal static string ConsPropertyView_LoadCapacityT {
            get {
                return ResourceManager.GetString("ConsPropertyView_LoadCapacityT", resourceCulture);
            }
        }
        
        internal static string ConsPropertyView_LoadWeightT {
            get {
                return ResourceManager.GetString("ConsPropertyView_LoadWeightT", resourceCulture);
            }
        }
        
        internal static string ConsPropertyView_MinWeight {
            get {
                return ResourceManager.GetString("ConsPropertyView_MinWeight", resourceCulture);
            }
        }
        
        internal static string ConsPropertyView_MinWeightByCode {
            get {
                return ResourceManager.GetString("ConsPropertyView_MinWeightByCode", resourceCulture);
            }
        }
        
        internal static string ConsPropertyView_MinWeightByDirectory {
            get {
                return ResourceManager.GetString("ConsPropertyView_MinWeightByDirectory", resourceCulture);
            }
        }
        
        internal static string ConsPropertyView_NameShort {
            get {
                return ResourceManager.GetString("ConsPropertyView_NameShort", resourceCulture);
            }
        }
        
        internal static string ConsPropertyView_NotDeclared {
            get {
                return ResourceManager.GetString("ConsPropertyView_NotDeclared", resourceCulture);
            }
        }
        
        internal static string ConsPropertyView_Number {
            get {
                return ResourceManager.GetString("ConsPropertyView_Number", resourceCulture);
            }
        }
        
        internal static string ConsPropertyView_RouteStationsList {
            get {
                return ResourceManager.GetString("ConsPropertyView_RouteStationsList", resourceCulture);
            }
        }
        
        internal static string ConsPropertyView_RsUsedAs {
            get {
                return ResourceManager.GetString("ConsPropertyView_RsUsedAs", resourceCulture);
            }
        }
        
        internal static string ConsPropertyView_Rwregistry {
            get {
                return ResourceManager.GetString("ConsPropertyView_Rwregistry", resourceCulture);
            }
        }
        
        internal static string ConsPropertyView_ServerdReturn {
            get {
                return ResourceManager.GetString("ConsPropertyView_ServerdReturn", resourceCulture);
            }
        }
        
        internal static string ConsPropertyView_SpecialConditionsAffect {
            get {
                return ResourceManager.GetString("ConsPropertyView_SpecialConditionsAffect", resourceCulture);
            }
        }
        
        internal static string ConsPropertyView_SpecialConditionsSet {
            get {
                return ResourceManager.GetString("ConsPropertyView_SpecialConditionsSet", resourceCulture);
            }
        }
        
        internal static string ConsPropertyView_StnsBorderCrossing {
            get {
                return ResourceManager.GetString("ConsPropertyView_StnsBorderCrossing", resourceCulture);
            }
        }
        
        internal static string ConsPropertyView_StnsBorderCrossingList {
            get {
                return ResourceManager.GetString("ConsPropertyView_StnsBorderCrossingList", resourceCulture);
            }
        }
        
        internal static string ConsPropertyView_Supply {
            get {
                return ResourceManager.GetString("ConsPropertyView_Supply", resourceCulture);
            }
        }
        
        internal static string ConsPropertyView_TA {
            get {
                return ResourceManager.GetString("ConsPropertyView_TA", resourceCulture);
            }
        }
        
        internal static string ConsPropertyView_TaraWeight {
            get {
                return ResourceManager.GetString("ConsPropertyView_TaraWeight", resourceCulture);
            }
        }
        
        internal static string ConsPropertyView_ThroughList {
            get {
                return ResourceManager.GetString("ConsPropertyView_ThroughList", resourceCulture);
            }
        }
        
        internal static string ConsPropertyView_ThroughListNotEmpty {
            get {
                return ResourceManager.GetString("ConsPropertyView_ThroughListNotEmpty", resourceCulture);
            }
        }
        
        internal static string ConsPropertyView_WagonGroups {
            get {
                return ResourceManager.GetString("ConsPropertyView_WagonGroups", resourceCulture);
            }
        }
        
        internal static string ConsPropertyView_WagonOversize {
            get {
                return ResourceManager.GetString("ConsPropertyView_WagonOversize", resourceCulture);
            }
        }
        
        internal static string DocResultLog_CurrencyCap {
            get {
                return ResourceManager.GetString("DocResultLog_CurrencyCap", resourceCulture);
            }
        }
        
        internal static string DocResultLog_DocToolTip {
            get {
                return ResourceManager.GetString("DocResultLog_DocToolTip", resourceCulture);
            }
        }
        
        internal static string DocResultLog_DocToolTipTitle {
            get {
                return ResourceManager.GetString("DocResultLog_DocToolTipTitle", resourceCulture);
            }
        }
        
        internal static string DocResultLog_ReportCap {
            get {
                return ResourceManager.GetString("DocResultLog_ReportCap", resourceCulture);
            }
        }
        
        internal static string DocResultLog_ValueCap {
            get {
                return ResourceManager.GetString("DocResultLog_ValueCap", resourceCulture);
            }
        }
        
        internal static string InputRouteViewSimpl_FromStn {
            get {
                return ResourceManager.GetString("InputRouteViewSimpl_FromStn", resourceCulture);
            }
        }
        
        internal static string InputRouteViewSimpl_ProcessEntry {
            get {
                return ResourceManager.GetString("InputRouteViewSimpl_ProcessEntry", resourceCulture);
            }
        }
        
        internal static string InputRouteViewSimpl_ToStn {
            get {
                return ResourceManager.GetString("InputRouteViewSimpl_ToStn", resourceCulture);
            }
        }
        
        internal static string InputRouteViewSimpl_ViaStn {
            get {
                return ResourceManager.GetString("InputRouteViewSimpl_ViaStn", resourceCulture);
            }
        }
        
        internal static string wDocResultGeneral_Bulk {
            get {
                return ResourceManager.GetString("wDocResultGeneral_Bulk", resourceCulture);
            }
        }
        
        internal static string wDocResultGeneral_CargoProperties {
            get {
                return ResourceManager.GetString("wDocResultGeneral_CargoProperties", resourceCulture);
            }
        }
        
        internal static string wDocResultGeneral_ContainerKit {
            get {
                return ResourceManager.GetString("wDocResultGeneral_ContainerKit", resourceCulture);
            }
        }
        
        internal static string wDocResultGeneral_DangerouseCl {
            get {
                return ResourceManager.GetString("wDocResultGeneral_DangerouseCl", resourceCulture);
            }
        }
        
        internal static string wDocResultGeneral_Locomotive {
            get {
                return ResourceManager.GetString("wDocResultGeneral_Locomotive", resourceCulture);
            }
        }
        
        internal static string wDocResultGeneral_MultiLoaded {
            get {
                return ResourceManager.GetString("wDocResultGeneral_MultiLoaded", resourceCulture);
            }
        }
        
        internal static string wDocResultGeneral_Oversized {
            get {
                return ResourceManager.GetString("wDocResultGeneral_Oversized", resourceCulture);
            }
        }
        
        internal static string wDocResultGeneral_Perishable {
            get {
                return ResourceManager.GetString("wDocResultGeneral_Perishable", resourceCulture);
            }
        }
        
        internal static string wDocResultGeneral_PreCooled {
            get {
                return ResourceManager.GetString("wDocResultGeneral_PreCooled", resourceCulture);
            }
        }
        
        internal static string wDocResultGeneral_RouteTransportation {
            get {
                return ResourceManager.GetString("wDocResultGeneral_RouteTransportation", resourceCulture);
            }
        }
        
        internal static string wDocResultGeneral_Sender {
            get {
                return ResourceManager.GetString("wDocResultGeneral_Sender", resourceCulture);
            }
        }
        
        internal static string wDocResultGeneral_Speed {
            get {
                return ResourceManager.GetString("wDocResultGeneral_Speed", resourceCulture);
            }
        }
        
        internal static string wDocResultGeneral_Transportation {
            get {
                return ResourceManager.GetString("wDocResultGeneral_Transportation", resourceCulture);
            }
        }
        
        internal static string wDocResultShort_CountryTotal {
            get {
                return ResourceManager.GetString("wDocResultShort_CountryTotal", resourceCulture);
            }
        }
        
        internal static string wDocResultShort_DaysAbove4 {
            get {
                return ResourceManager.GetString("wDocResultShort_DaysAbove4", resourceCulture);
            }
        }
        
        internal static string wDocResultShort_DaysBelow5 {
            get {
                return ResourceManager.GetString("wDocResultShort_DaysBelow5", resourceCulture);
            }
        }
        
        internal static string wDocResultShort_DeliveryTime {
            get {
                return ResourceManager.GetString("wDocResultShort_DeliveryTime", resourceCulture);
            }
        }
        
        internal static string wDocResultShort_PlasVAT {
            get {
                return ResourceManager.GetString("wDocResultShort_PlasVAT", resourceCulture);
            }
        }
        
        internal static string wDocResultShort_Total {
            get {
                return ResourceManager.GetString("wDocResultShort_Total", resourceCulture);
            }
        }
        
        internal static string wDocResultShort_TotalDistance {
            get {
                return ResourceManager.GetString("wDocResultShort_TotalDistance", resourceCulture);
            }
        }
        
        internal static string wDocResultShort_Undefined {
            get {
                return ResourceManager.GetString("wDocResultShort_Undefined", resourceCulture);
            }
        }
        
        internal static string wDocResultShort_VATamaunt {
            get {
                return ResourceManager.GetString("wDocResultShort_VATamaunt", resourceCulture);
            }
        }
        
        internal static string wInpCargo_DangerErr {
            get {
                return ResourceManager.GetString("wInpCargo_DangerErr", resourceCulture);
            }
        }
        
        internal static string wInpCargo_DangerValidationError {
            get {
                return ResourceManager.GetString("wInpCargo_DangerValidationError", resourceCulture);
            }
        }
        
        internal static string wInpCargo_YourSettings {
            get {
                return ResourceManager.GetString("wInpCargo_YourSettings", resourceCulture);
            }
        }
        
        internal static string wInpCargoSet_NewCargo {
            get {
                return ResourceManager.GetString("wInpCargoSet_NewCargo", resourceCulture);
            }
        }
        
        internal static string wInpCargoWeight_ContainerCount {
            get {
                return ResourceManager.GetString("wInpCargoWeight_ContainerCount", resourceCulture);
            }
        }
        
        internal static string wInpCargoWeight_ContainerCountErr {
            get {
                return ResourceManager.GetString("wInpCargoWeight_ContainerCountErr", resourceCulture);
            }
        }
        
        internal static string wInpCargoWeight_Containers {
            get {
                return ResourceManager.GetString("wInpCargoWeight_Containers", resourceCulture);
            }
        }
        
        internal static string wInpCargoWeight_TotalWeight {
            get {
                return ResourceManager.GetString("wInpCargoWeight_TotalWeight", resourceCulture);
            }
        }
        
        internal static string wInpCargoWeight_WagonCount {
            get {
                return ResourceManager.GetString("wInpCargoWeight_WagonCount", resourceCulture);
            }
        }
        
        internal static string wInpCargoWeight_WagonCountErr {
            get {
                return ResourceManager.GetString("wInpCargoWeight_WagonCountErr", resourceCulture);
            }
        }
        
        internal static string wInpCargoWeight_Wagons {
            get {
                return ResourceManager.GetString("wInpCargoWeight_Wagons", resourceCulture);
            }
        }
        
        internal static string wInpCargoWeight_WheightErr {
            get {
                return ResourceManager.GetString("wInpCargoWeight_WheightErr", resourceCulture);
            }
        }
    }
}
