namespace LordaLia.SelmeRio.View {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class CodeMsg {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal CodeMsg() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("LordaLia.SelmeRio.View.CodeMsg", typeof(CodeMsg).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string Cl_AppCalculator_NotSuppoted {
            get {
                return ResourceManager.GetString("Cl_AppCalculator_NotSuppoted", resourceCulture);
            }
        }
        
        internal static string Cl_AppView_CalculationInProgress {
            get {
                return ResourceManager.GetString("Cl_AppView_CalculationInProgress", resourceCulture);
            }
        }
        
        internal static string Cl_AppView_CalcullationOnDate {
            get {
                return ResourceManager.GetString("Cl_AppView_CalcullationOnDate", resourceCulture);
            }
        }
        
        internal static string Cl_AppView_CannotUsedata {
            get {
                return ResourceManager.GetString("Cl_AppView_CannotUsedata", resourceCulture);
            }
        }
        
        internal static string Cl_AppView_Conditions {
            get {
                return ResourceManager.GetString("Cl_AppView_Conditions", resourceCulture);
            }
        }
        
        internal static string Cl_AppView_ConditionTemplateFiles {
            get {
                return ResourceManager.GetString("Cl_AppView_ConditionTemplateFiles", resourceCulture);
            }
        }
        
        internal static string Cl_AppView_DataActualOn {
            get {
                return ResourceManager.GetString("Cl_AppView_DataActualOn", resourceCulture);
            }
        }
        
        internal static string Cl_AppView_DataNotActual {
            get {
                return ResourceManager.GetString("Cl_AppView_DataNotActual", resourceCulture);
            }
        }
        
        internal static string Cl_AppView_Disp {
            get {
                return ResourceManager.GetString("Cl_AppView_Disp", resourceCulture);
            }
        }
        
        internal static string Cl_AppView_DocFiles {
            get {
                return ResourceManager.GetString("Cl_AppView_DocFiles", resourceCulture);
            }
        }
        
        internal static string Cl_AppView_ErrorCalculation {
            get {
                return ResourceManager.GetString("Cl_AppView_ErrorCalculation", resourceCulture);
            }
        }
        
        internal static string Cl_AppView_ErrorImportingData {
            get {
                return ResourceManager.GetString("Cl_AppView_ErrorImportingData", resourceCulture);
            }
        }
        
        internal static string Cl_AppView_ErrorloadingModule {
            get {
                return ResourceManager.GetString("Cl_AppView_ErrorloadingModule", resourceCulture);
            }
        }
        
        internal static string Cl_AppView_ExportDoc {
            get {
                return ResourceManager.GetString("Cl_AppView_ExportDoc", resourceCulture);
            }
        }
        
        internal static string Cl_AppView_ExportDocErr {
            get {
                return ResourceManager.GetString("Cl_AppView_ExportDocErr", resourceCulture);
            }
        }
        
        internal static string Cl_AppView_ExportDocs {
            get {
                return ResourceManager.GetString("Cl_AppView_ExportDocs", resourceCulture);
            }
        }
        
        internal static string Cl_AppView_ExportDocsErr {
            get {
                return ResourceManager.GetString("Cl_AppView_ExportDocsErr", resourceCulture);
            }
        }
        
        internal static string Cl_AppView_ExportDocsFile {
            get {
                return ResourceManager.GetString("Cl_AppView_ExportDocsFile", resourceCulture);
            }
        }
        
        internal static string Cl_AppView_ExportDocsSuccessfully {
            get {
                return ResourceManager.GetString("Cl_AppView_ExportDocsSuccessfully", resourceCulture);
            }
        }
        
        internal static string Cl_AppView_ExportDocSuccessfully {
            get {
                return ResourceManager.GetString("Cl_AppView_ExportDocSuccessfully", resourceCulture);
            }
        }
        
        internal static string Cl_AppView_ExportTemplate {
            get {
                return ResourceManager.GetString("Cl_AppView_ExportTemplate", resourceCulture);
            }
        }
        
        internal static string Cl_AppView_ExportTemplateErr {
            get {
                return ResourceManager.GetString("Cl_AppView_ExportTemplateErr", resourceCulture);
            }
        }
        
        internal static string Cl_AppView_ExportTemplateFile {
            get {
                return ResourceManager.GetString("Cl_AppView_ExportTemplateFile", resourceCulture);
            }
        }
        
        internal static string Cl_AppView_ExportTemplateSuccessfully {
            get {
                return ResourceManager.GetString("Cl_AppView_ExportTemplateSuccessfully", resourceCulture);
            }
        }
        
        internal static string Cl_AppView_ImportDocs {
            get {
                return ResourceManager.GetString("Cl_AppView_ImportDocs", resourceCulture);
            }
        }
        
        internal static string Cl_AppView_ImportDocsErr {
            get {
                return ResourceManager.GetString("Cl_AppView_ImportDocsErr", resourceCulture);
            }
        }
        
        internal static string Cl_AppView_ImportTemplate {
            get {
                return ResourceManager.GetString("Cl_AppView_ImportTemplate", resourceCulture);
            }
        }
        
        internal static string Cl_AppView_ImportTemplateErr {
            get {
                return ResourceManager.GetString("Cl_AppView_ImportTemplateErr", resourceCulture);
            }
        }
        
        internal static string Cl_AppView_InputNewDate {
            get {
                return ResourceManager.GetString("Cl_AppView_InputNewDate", resourceCulture);
            }
        }
        
        internal static string Cl_AppView_LastUpdate {
            get {
                return ResourceManager.GetString("Cl_AppView_LastUpdate", resourceCulture);
            }
        }
        
        internal static string Cl_AppView_Multicargo {
            get {
                return ResourceManager.GetString("Cl_AppView_Multicargo", resourceCulture);
            }
        }
        
        internal static string Cl_AppView_PrintDocErr {
            get {
                return ResourceManager.GetString("Cl_AppView_PrintDocErr", resourceCulture);
            }
        }
        
        internal static string Cl_AppView_RateOutdate {
            get {
                return ResourceManager.GetString("Cl_AppView_RateOutdate", resourceCulture);
            }
        }
        
        internal static string Cl_AppView_RateUpdatedErr {
            get {
                return ResourceManager.GetString("Cl_AppView_RateUpdatedErr", resourceCulture);
            }
        }
        
        internal static string Cl_AppView_RateUpdatedSuccessfully {
            get {
                return ResourceManager.GetString("Cl_AppView_RateUpdatedSuccessfully", resourceCulture);
            }
        }
        
        internal static string Cl_AppView_RecoveryLog {
            get {
                return ResourceManager.GetString("Cl_AppView_RecoveryLog", resourceCulture);
            }
        }
        
        internal static string Cl_AppView_RepeatRequest {
            get {
                return ResourceManager.GetString("Cl_AppView_RepeatRequest", resourceCulture);
            }
        }
        
        internal static string Cl_AppView_SearchingInProgress {
            get {
                return ResourceManager.GetString("Cl_AppView_SearchingInProgress", resourceCulture);
            }
        }
        
        internal static string Cl_AppView_SelectCertificate {
            get {
                return ResourceManager.GetString("Cl_AppView_SelectCertificate", resourceCulture);
            }
        }
        
        internal static string Cl_AppView_StationDirectory {
            get {
                return ResourceManager.GetString("Cl_AppView_StationDirectory", resourceCulture);
            }
        }
        
        internal static string Cl_AppView_TemplateAlreadySaved {
            get {
                return ResourceManager.GetString("Cl_AppView_TemplateAlreadySaved", resourceCulture);
            }
        }
        
        internal static string Cl_AppView_Through {
            get {
                return ResourceManager.GetString("Cl_AppView_Through", resourceCulture);
            }
        }
        
        internal static string Cl_AppView_UnknownFile {
            get {
                return ResourceManager.GetString("Cl_AppView_UnknownFile", resourceCulture);
            }
        }
        
        internal static string Cl_CargoEstimation_CargoNoEstimated {
            get {
                return ResourceManager.GetString("Cl_CargoEstimation_CargoNoEstimated", resourceCulture);
            }
        }
        
        internal static string Cl_Common_NoInformation {
            get {
                return ResourceManager.GetString("Cl_Common_NoInformation", resourceCulture);
            }
        }
        
        internal static string Cl_Consignment_CargoBulk {
            get {
                return ResourceManager.GetString("Cl_Consignment_CargoBulk", resourceCulture);
            }
        }
        
        internal static string Cl_Consignment_CargoDangerous {
            get {
                return ResourceManager.GetString("Cl_Consignment_CargoDangerous", resourceCulture);
            }
        }
        
        internal static string Cl_Consignment_CargoOversize {
            get {
                return ResourceManager.GetString("Cl_Consignment_CargoOversize", resourceCulture);
            }
        }
        
        internal static string Cl_Consignment_CargoPerishable {
            get {
                return ResourceManager.GetString("Cl_Consignment_CargoPerishable", resourceCulture);
            }
        }
        
        internal static string Cl_Consignment_CargoPrecooled {
            get {
                return ResourceManager.GetString("Cl_Consignment_CargoPrecooled", resourceCulture);
            }
        }
        
        internal static string Cl_Consignment_CargoProperties {
            get {
                return ResourceManager.GetString("Cl_Consignment_CargoProperties", resourceCulture);
            }
        }
        
        internal static string Cl_Consignment_ContKitPerWagon {
            get {
                return ResourceManager.GetString("Cl_Consignment_ContKitPerWagon", resourceCulture);
            }
        }
        
        internal static string Cl_Consignment_ThroughCount {
            get {
                return ResourceManager.GetString("Cl_Consignment_ThroughCount", resourceCulture);
            }
        }
        
        internal static string Cl_Consignment_TranspotationParam {
            get {
                return ResourceManager.GetString("Cl_Consignment_TranspotationParam", resourceCulture);
            }
        }
        
        internal static string Cl_DbMM_DataAccessErr {
            get {
                return ResourceManager.GetString("Cl_DbMM_DataAccessErr", resourceCulture);
            }
        }
        
        internal static string Cl_DbMM_DbCurrentVer {
            get {
                return ResourceManager.GetString("Cl_DbMM_DbCurrentVer", resourceCulture);
            }
        }
        
        internal static string Cl_DbMM_DbNsi {
            get {
                return ResourceManager.GetString("Cl_DbMM_DbNsi", resourceCulture);
            }
        }
        
        internal static string Cl_DbMM_DbObj {
            get {
                return ResourceManager.GetString("Cl_DbMM_DbObj", resourceCulture);
            }
        }
        
        internal static string Cl_DbMM_DbRecoveryErr {
            get {
                return ResourceManager.GetString("Cl_DbMM_DbRecoveryErr", resourceCulture);
            }
        }
        
        internal static string Cl_DbMM_DbRequiredVer {
            get {
                return ResourceManager.GetString("Cl_DbMM_DbRequiredVer", resourceCulture);
            }
        }
        
        internal static string Cl_DbMM_DbStartRecovery {
            get {
                return ResourceManager.GetString("Cl_DbMM_DbStartRecovery", resourceCulture);
            }
        }
        
        internal static string Cl_DbMM_DbUser {
            get {
                return ResourceManager.GetString("Cl_DbMM_DbUser", resourceCulture);
            }
        }
        
        internal static string Cl_DbMM_FileDestroyed {
            get {
                return ResourceManager.GetString("Cl_DbMM_FileDestroyed", resourceCulture);
            }
        }
        
        internal static string Cl_DbMM_FileNotFound {
            get {
                return ResourceManager.GetString("Cl_DbMM_FileNotFound", resourceCulture);
            }
        }
        
        internal static string Cl_DbMM_RateAlreadyExist {
            get {
                return ResourceManager.GetString("Cl_DbMM_RateAlreadyExist", resourceCulture);
            }
        }
        
        internal static string Cl_Dispatch_ContLarge {
            get {
                return ResourceManager.GetString("Cl_Dispatch_ContLarge", resourceCulture);
            }
        }
        
        internal static string Cl_Dispatch_ContLargeEmpty {
            get {
                return ResourceManager.GetString("Cl_Dispatch_ContLargeEmpty", resourceCulture);
            }
        }
        
        internal static string Cl_Dispatch_ContLargeEmptyTransportation {
            get {
                return ResourceManager.GetString("Cl_Dispatch_ContLargeEmptyTransportation", resourceCulture);
            }
        }
        
        internal static string Cl_Dispatch_ContLargeOnly {
            get {
                return ResourceManager.GetString("Cl_Dispatch_ContLargeOnly", resourceCulture);
            }
        }
        
        internal static string Cl_Dispatch_ContMedium {
            get {
                return ResourceManager.GetString("Cl_Dispatch_ContMedium", resourceCulture);
            }
        }
        
        internal static string Cl_Dispatch_ContMediumEmpty {
            get {
                return ResourceManager.GetString("Cl_Dispatch_ContMediumEmpty", resourceCulture);
            }
        }
        
        internal static string Cl_Dispatch_ContMediumEmptyTransportation {
            get {
                return ResourceManager.GetString("Cl_Dispatch_ContMediumEmptyTransportation", resourceCulture);
            }
        }
        
        internal static string Cl_Dispatch_ContMediumOnly {
            get {
                return ResourceManager.GetString("Cl_Dispatch_ContMediumOnly", resourceCulture);
            }
        }
        
        internal static string Cl_Dispatch_ContTrain {
            get {
                return ResourceManager.GetString("Cl_Dispatch_ContTrain", resourceCulture);
            }
        }
        
        internal static string Cl_Dispatch_DispBase {
            get {
                return ResourceManager.GetString("Cl_Dispatch_DispBase", resourceCulture);
            }
        }
        
        internal static string Cl_Dispatch_DispClutch {
            get {
                return ResourceManager.GetString("Cl_Dispatch_DispClutch", resourceCulture);
            }
        }
        
        internal static string Cl_Dispatch_DispClutchDesc {
            get {
                return ResourceManager.GetString("Cl_Dispatch_DispClutchDesc", resourceCulture);
            }
        }
        
        internal static string Cl_Dispatch_DispWagon {
            get {
                return ResourceManager.GetString("Cl_Dispatch_DispWagon", resourceCulture);
            }
        }
        
        internal static string Cl_Dispatch_Group {
            get {
                return ResourceManager.GetString("Cl_Dispatch_Group", resourceCulture);
            }
        }
        
        internal static string Cl_Dispatch_KitPerWagon {
            get {
                return ResourceManager.GetString("Cl_Dispatch_KitPerWagon", resourceCulture);
            }
        }
        
        internal static string Cl_Dispatch_LocomotiveAxles {
            get {
                return ResourceManager.GetString("Cl_Dispatch_LocomotiveAxles", resourceCulture);
            }
        }
        
        internal static string Cl_Dispatch_LocomotiveEmptyWagons {
            get {
                return ResourceManager.GetString("Cl_Dispatch_LocomotiveEmptyWagons", resourceCulture);
            }
        }
        
        internal static string Cl_Dispatch_LocomotiveLoadedWagons {
            get {
                return ResourceManager.GetString("Cl_Dispatch_LocomotiveLoadedWagons", resourceCulture);
            }
        }
        
        internal static string Cl_Dispatch_LocomotiveTransportation {
            get {
                return ResourceManager.GetString("Cl_Dispatch_LocomotiveTransportation", resourceCulture);
            }
        }
        
        internal static string Cl_Dispatch_LocomotiveWithRS {
            get {
                return ResourceManager.GetString("Cl_Dispatch_LocomotiveWithRS", resourceCulture);
            }
        }
        
        internal static string Cl_Dispatch_RouteUkraineOnly {
            get {
                return ResourceManager.GetString("Cl_Dispatch_RouteUkraineOnly", resourceCulture);
            }
        }
        
        internal static string Cl_Dispatch_Routing {
            get {
                return ResourceManager.GetString("Cl_Dispatch_Routing", resourceCulture);
            }
        }
        
        internal static string Cl_Dispatch_RsAxles {
            get {
                return ResourceManager.GetString("Cl_Dispatch_RsAxles", resourceCulture);
            }
        }
        
        internal static string Cl_Dispatch_TractionRS {
            get {
                return ResourceManager.GetString("Cl_Dispatch_TractionRS", resourceCulture);
            }
        }
        
        internal static string Cl_Dispatch_TrainFormation {
            get {
                return ResourceManager.GetString("Cl_Dispatch_TrainFormation", resourceCulture);
            }
        }
        
        internal static string Cl_Dispatch_Wagon {
            get {
                return ResourceManager.GetString("Cl_Dispatch_Wagon", resourceCulture);
            }
        }
        
        internal static string Cl_Dispatch_WagonBuffer {
            get {
                return ResourceManager.GetString("Cl_Dispatch_WagonBuffer", resourceCulture);
            }
        }
        
        internal static string Cl_Dispatch_WagonConductors {
            get {
                return ResourceManager.GetString("Cl_Dispatch_WagonConductors", resourceCulture);
            }
        }
        
        internal static string Cl_Dispatch_WagonEmpty {
            get {
                return ResourceManager.GetString("Cl_Dispatch_WagonEmpty", resourceCulture);
            }
        }
        
        internal static string Cl_Dispatch_WagonMechanics {
            get {
                return ResourceManager.GetString("Cl_Dispatch_WagonMechanics", resourceCulture);
            }
        }
        
        internal static string Cl_Dispatch_WagonMultiCargo {
            get {
                return ResourceManager.GetString("Cl_Dispatch_WagonMultiCargo", resourceCulture);
            }
        }
        
        internal static string Cl_Dispatch_WagonRama {
            get {
                return ResourceManager.GetString("Cl_Dispatch_WagonRama", resourceCulture);
            }
        }
        
        internal static string Cl_Dispatch_WagonsAny {
            get {
                return ResourceManager.GetString("Cl_Dispatch_WagonsAny", resourceCulture);
            }
        }
        
        internal static string Cl_DocResultReportHelper_TariffRate {
            get {
                return ResourceManager.GetString("Cl_DocResultReportHelper_TariffRate", resourceCulture);
            }
        }
        
        internal static string Cl_Excel_AppCalculation {
            get {
                return ResourceManager.GetString("Cl_Excel_AppCalculation", resourceCulture);
            }
        }
        
        internal static string Cl_Excel_CargoName {
            get {
                return ResourceManager.GetString("Cl_Excel_CargoName", resourceCulture);
            }
        }
        
        internal static string Cl_Excel_Created {
            get {
                return ResourceManager.GetString("Cl_Excel_Created", resourceCulture);
            }
        }
        
        internal static string Cl_Excel_Currency {
            get {
                return ResourceManager.GetString("Cl_Excel_Currency", resourceCulture);
            }
        }
        
        internal static string Cl_Excel_Distance {
            get {
                return ResourceManager.GetString("Cl_Excel_Distance", resourceCulture);
            }
        }
        
        internal static string Cl_Excel_Fees {
            get {
                return ResourceManager.GetString("Cl_Excel_Fees", resourceCulture);
            }
        }
        
        internal static string Cl_Excel_Log {
            get {
                return ResourceManager.GetString("Cl_Excel_Log", resourceCulture);
            }
        }
        
        internal static string Cl_Excel_NoWarnings {
            get {
                return ResourceManager.GetString("Cl_Excel_NoWarnings", resourceCulture);
            }
        }
        
        internal static string Cl_Excel_ReportTitle {
            get {
                return ResourceManager.GetString("Cl_Excel_ReportTitle", resourceCulture);
            }
        }
        
        internal static string Cl_Excel_RsAdditional {
            get {
                return ResourceManager.GetString("Cl_Excel_RsAdditional", resourceCulture);
            }
        }
        
        internal static string Cl_Excel_RsAxes {
            get {
                return ResourceManager.GetString("Cl_Excel_RsAxes", resourceCulture);
            }
        }
        
        internal static string Cl_Excel_RsCount {
            get {
                return ResourceManager.GetString("Cl_Excel_RsCount", resourceCulture);
            }
        }
        
        internal static string Cl_Excel_RsEmpty {
            get {
                return ResourceManager.GetString("Cl_Excel_RsEmpty", resourceCulture);
            }
        }
        
        internal static string Cl_Excel_RsType {
            get {
                return ResourceManager.GetString("Cl_Excel_RsType", resourceCulture);
            }
        }
        
        internal static string Cl_Excel_TariffOnDate {
            get {
                return ResourceManager.GetString("Cl_Excel_TariffOnDate", resourceCulture);
            }
        }
        
        internal static string Cl_Excel_TariffRate {
            get {
                return ResourceManager.GetString("Cl_Excel_TariffRate", resourceCulture);
            }
        }
        
        internal static string Cl_Excel_Time {
            get {
                return ResourceManager.GetString("Cl_Excel_Time", resourceCulture);
            }
        }
        
        internal static string Cl_Excel_Total {
            get {
                return ResourceManager.GetString("Cl_Excel_Total", resourceCulture);
            }
        }
        
        internal static string Cl_Excel_TotalCountry {
            get {
                return ResourceManager.GetString("Cl_Excel_TotalCountry", resourceCulture);
            }
        }
        
        internal static string Cl_Excel_TotalUnit {
            get {
                return ResourceManager.GetString("Cl_Excel_TotalUnit", resourceCulture);
            }
        }
        
        internal static string Cl_Excel_TotalUnitVAT {
            get {
                return ResourceManager.GetString("Cl_Excel_TotalUnitVAT", resourceCulture);
            }
        }
        
        internal static string Cl_Excel_TotalVAT {
            get {
                return ResourceManager.GetString("Cl_Excel_TotalVAT", resourceCulture);
            }
        }
        
        internal static string Cl_Excel_TotalWeight {
            get {
                return ResourceManager.GetString("Cl_Excel_TotalWeight", resourceCulture);
            }
        }
        
        internal static string Cl_Excel_TransportationType {
            get {
                return ResourceManager.GetString("Cl_Excel_TransportationType", resourceCulture);
            }
        }
        
        internal static string Cl_ExitManager_CrashApp {
            get {
                return ResourceManager.GetString("Cl_ExitManager_CrashApp", resourceCulture);
            }
        }
        
        internal static string Cl_ExitManager_EditingIsActive {
            get {
                return ResourceManager.GetString("Cl_ExitManager_EditingIsActive", resourceCulture);
            }
        }
        
        internal static string Cl_ExitManager_ExitApp {
            get {
                return ResourceManager.GetString("Cl_ExitManager_ExitApp", resourceCulture);
            }
        }
        
        internal static string Cl_ExitManager_ReinstallApp {
            get {
                return ResourceManager.GetString("Cl_ExitManager_ReinstallApp", resourceCulture);
            }
        }
        
        internal static string Cl_ExitManager_TaskIsActive {
            get {
                return ResourceManager.GetString("Cl_ExitManager_TaskIsActive", resourceCulture);
            }
        }
        
        internal static string Cl_ExternalAppInfo_AppFile {
            get {
                return ResourceManager.GetString("Cl_ExternalAppInfo_AppFile", resourceCulture);
            }
        }
        
        internal static string Cl_ExternalAppInfo_AppInstalled {
            get {
                return ResourceManager.GetString("Cl_ExternalAppInfo_AppInstalled", resourceCulture);
            }
        }
        
        internal static string Cl_ExternalAppInfo_AppNotInstalled {
            get {
                return ResourceManager.GetString("Cl_ExternalAppInfo_AppNotInstalled", resourceCulture);
            }
        }
        
        internal static string Cl_ExternalAppInfo_AppPath {
            get {
                return ResourceManager.GetString("Cl_ExternalAppInfo_AppPath", resourceCulture);
            }
        }
        
        internal static string Cl_ExternalAppInfo_AppWork {
            get {
                return ResourceManager.GetString("Cl_ExternalAppInfo_AppWork", resourceCulture);
            }
        }
        
        internal static string Cl_ExternalAppInfo_Host {
            get {
                return ResourceManager.GetString("Cl_ExternalAppInfo_Host", resourceCulture);
            }
        }
        
        internal static string Cl_InputManager_ParallelDataEntry {
            get {
                return ResourceManager.GetString("Cl_InputManager_ParallelDataEntry", resourceCulture);
            }
        }
        
        internal static string Cl_InputManager_PreviousEnd {
            get {
                return ResourceManager.GetString("Cl_InputManager_PreviousEnd", resourceCulture);
            }
        }
        
        internal static string Cl_Locomotive_DeclaredType {
            get {
                return ResourceManager.GetString("Cl_Locomotive_DeclaredType", resourceCulture);
            }
        }
        
        internal static string Cl_Locomotive_DiselOwn {
            get {
                return ResourceManager.GetString("Cl_Locomotive_DiselOwn", resourceCulture);
            }
        }
        
        internal static string Cl_Locomotive_DiselRW {
            get {
                return ResourceManager.GetString("Cl_Locomotive_DiselRW", resourceCulture);
            }
        }
        
        internal static string Cl_Locomotive_ElectricOwn {
            get {
                return ResourceManager.GetString("Cl_Locomotive_ElectricOwn", resourceCulture);
            }
        }
        
        internal static string Cl_Locomotive_ElectricRw {
            get {
                return ResourceManager.GetString("Cl_Locomotive_ElectricRw", resourceCulture);
            }
        }
        
        internal static string Cl_Locomotive_RW {
            get {
                return ResourceManager.GetString("Cl_Locomotive_RW", resourceCulture);
            }
        }
        
        internal static string Cl_Locomotive_Without {
            get {
                return ResourceManager.GetString("Cl_Locomotive_Without", resourceCulture);
            }
        }
        
        internal static string Cl_Map_BorderCrossing {
            get {
                return ResourceManager.GetString("Cl_Map_BorderCrossing", resourceCulture);
            }
        }
        
        internal static string Cl_Map_RouteEnd {
            get {
                return ResourceManager.GetString("Cl_Map_RouteEnd", resourceCulture);
            }
        }
        
        internal static string Cl_Map_RouteStart {
            get {
                return ResourceManager.GetString("Cl_Map_RouteStart", resourceCulture);
            }
        }
        
        internal static string Cl_Map_RouteVia {
            get {
                return ResourceManager.GetString("Cl_Map_RouteVia", resourceCulture);
            }
        }
        
        internal static string Cl_MapLayout_AddNew {
            get {
                return ResourceManager.GetString("Cl_MapLayout_AddNew", resourceCulture);
            }
        }
        
        internal static string Cl_MapLayout_CannotDeletedDefault {
            get {
                return ResourceManager.GetString("Cl_MapLayout_CannotDeletedDefault", resourceCulture);
            }
        }
        
        internal static string Cl_MapLayout_CannotDeleteView {
            get {
                return ResourceManager.GetString("Cl_MapLayout_CannotDeleteView", resourceCulture);
            }
        }
        
        internal static string Cl_MapLayout_CannotDisplayRoute {
            get {
                return ResourceManager.GetString("Cl_MapLayout_CannotDisplayRoute", resourceCulture);
            }
        }
        
        internal static string Cl_MapLayout_CurrentLayout {
            get {
                return ResourceManager.GetString("Cl_MapLayout_CurrentLayout", resourceCulture);
            }
        }
        
        internal static string Cl_MapLayout_Customize {
            get {
                return ResourceManager.GetString("Cl_MapLayout_Customize", resourceCulture);
            }
        }
        
        internal static string Cl_MapLayout_Default {
            get {
                return ResourceManager.GetString("Cl_MapLayout_Default", resourceCulture);
            }
        }
        
        internal static string Cl_MapLayout_DefaultRun {
            get {
                return ResourceManager.GetString("Cl_MapLayout_DefaultRun", resourceCulture);
            }
        }
        
        internal static string Cl_MapLayout_Delete {
            get {
                return ResourceManager.GetString("Cl_MapLayout_Delete", resourceCulture);
            }
        }
        
        internal static string Cl_MapLayout_DeleteFromList {
            get {
                return ResourceManager.GetString("Cl_MapLayout_DeleteFromList", resourceCulture);
            }
        }
        
        internal static string Cl_MapLayout_New {
            get {
                return ResourceManager.GetString("Cl_MapLayout_New", resourceCulture);
            }
        }
        
        internal static string Cl_MapLayout_Operatinal {
            get {
                return ResourceManager.GetString("Cl_MapLayout_Operatinal", resourceCulture);
            }
        }
        
        internal static string Cl_MapLayout_Rename {
            get {
                return ResourceManager.GetString("Cl_MapLayout_Rename", resourceCulture);
            }
        }
        
        internal static string Cl_MapLayout_Save {
            get {
                return ResourceManager.GetString("Cl_MapLayout_Save", resourceCulture);
            }
        }
        
        internal static string Cl_MapLayout_SaveAsNew {
            get {
                return ResourceManager.GetString("Cl_MapLayout_SaveAsNew", resourceCulture);
            }
        }
        
        internal static string Cl_MapLayout_SaveCurrentState {
            get {
                return ResourceManager.GetString("Cl_MapLayout_SaveCurrentState", resourceCulture);
            }
        }
        
        internal static string Cl_MapLayout_Ukraine {
            get {
                return ResourceManager.GetString("Cl_MapLayout_Ukraine", resourceCulture);
            }
        }
        
        internal static string Cl_MapLayout_VirtualCrime {
            get {
                return ResourceManager.GetString("Cl_MapLayout_VirtualCrime", resourceCulture);
            }
        }
        
        internal static string Cl_ModulesManager_AppInfo {
            get {
                return ResourceManager.GetString("Cl_ModulesManager_AppInfo", resourceCulture);
            }
        }
        
        internal static string Cl_ModulesManager_Archive {
            get {
                return ResourceManager.GetString("Cl_ModulesManager_Archive", resourceCulture);
            }
        }
        
        internal static string Cl_ModulesManager_ArchiveModule {
            get {
                return ResourceManager.GetString("Cl_ModulesManager_ArchiveModule", resourceCulture);
            }
        }
        
        internal static string Cl_ModulesManager_Cons {
            get {
                return ResourceManager.GetString("Cl_ModulesManager_Cons", resourceCulture);
            }
        }
        
        internal static string Cl_ModulesManager_ConsModule {
            get {
                return ResourceManager.GetString("Cl_ModulesManager_ConsModule", resourceCulture);
            }
        }
        
        internal static string Cl_ModulesManager_Contact {
            get {
                return ResourceManager.GetString("Cl_ModulesManager_Contact", resourceCulture);
            }
        }
        
        internal static string Cl_ModulesManager_Demo {
            get {
                return ResourceManager.GetString("Cl_ModulesManager_Demo", resourceCulture);
            }
        }
        
        internal static string Cl_ModulesManager_Logistic {
            get {
                return ResourceManager.GetString("Cl_ModulesManager_Logistic", resourceCulture);
            }
        }
        
        internal static string Cl_ModulesManager_LogisticModule {
            get {
                return ResourceManager.GetString("Cl_ModulesManager_LogisticModule", resourceCulture);
            }
        }
        
        internal static string Cl_ModulesManager_Map {
            get {
                return ResourceManager.GetString("Cl_ModulesManager_Map", resourceCulture);
            }
        }
        
        internal static string Cl_ModulesManager_MapModule {
            get {
                return ResourceManager.GetString("Cl_ModulesManager_MapModule", resourceCulture);
            }
        }
        
        internal static string Cl_ModulesManager_Module {
            get {
                return ResourceManager.GetString("Cl_ModulesManager_Module", resourceCulture);
            }
        }
        
        internal static string Cl_ModulesManager_NotInstalled {
            get {
                return ResourceManager.GetString("Cl_ModulesManager_NotInstalled", resourceCulture);
            }
        }
        
        internal static string Cl_ModulesManager_Update {
            get {
                return ResourceManager.GetString("Cl_ModulesManager_Update", resourceCulture);
            }
        }
        
        internal static string Cl_ModulesManager_UpdateModule {
            get {
                return ResourceManager.GetString("Cl_ModulesManager_UpdateModule", resourceCulture);
            }
        }
        
        internal static string Cl_Oversize_Bottom {
            get {
                return ResourceManager.GetString("Cl_Oversize_Bottom", resourceCulture);
            }
        }
        
        internal static string Cl_Oversize_CargoDimesional {
            get {
                return ResourceManager.GetString("Cl_Oversize_CargoDimesional", resourceCulture);
            }
        }
        
        internal static string Cl_Oversize_Extra {
            get {
                return ResourceManager.GetString("Cl_Oversize_Extra", resourceCulture);
            }
        }
        
        internal static string Cl_Oversize_Oversize {
            get {
                return ResourceManager.GetString("Cl_Oversize_Oversize", resourceCulture);
            }
        }
        
        internal static string Cl_Oversize_Side {
            get {
                return ResourceManager.GetString("Cl_Oversize_Side", resourceCulture);
            }
        }
        
        internal static string Cl_Oversize_Upper {
            get {
                return ResourceManager.GetString("Cl_Oversize_Upper", resourceCulture);
            }
        }
        
        internal static string Cl_Oversize_ValueInRanges {
            get {
                return ResourceManager.GetString("Cl_Oversize_ValueInRanges", resourceCulture);
            }
        }
        
        internal static string Cl_Profiles_AutoGeneration {
            get {
                return ResourceManager.GetString("Cl_Profiles_AutoGeneration", resourceCulture);
            }
        }
        
        internal static string Cl_Profiles_Default {
            get {
                return ResourceManager.GetString("Cl_Profiles_Default", resourceCulture);
            }
        }
        
        internal static string Cl_Program_InstallErr {
            get {
                return ResourceManager.GetString("Cl_Program_InstallErr", resourceCulture);
            }
        }
        
        internal static string Cl_Program_RunInstaller {
            get {
                return ResourceManager.GetString("Cl_Program_RunInstaller", resourceCulture);
            }
        }
        
        internal static string Cl_Program_StartupErr {
            get {
                return ResourceManager.GetString("Cl_Program_StartupErr", resourceCulture);
            }
        }
        
        internal static string Cl_Program_UpdateErr {
            get {
                return ResourceManager.GetString("Cl_Program_UpdateErr", resourceCulture);
            }
        }
        
        internal static string Cl_Program_UpdateInstalled {
            get {
                return ResourceManager.GetString("Cl_Program_UpdateInstalled", resourceCulture);
            }
        }
        
        internal static string Cl_Program_UpdateProcess {
            get {
                return ResourceManager.GetString("Cl_Program_UpdateProcess", resourceCulture);
            }
        }
        
        internal static string Cl_Restore_AxlesCountErr {
            get {
                return ResourceManager.GetString("Cl_Restore_AxlesCountErr", resourceCulture);
            }
        }
        
        internal static string Cl_Restore_Belongingness {
            get {
                return ResourceManager.GetString("Cl_Restore_Belongingness", resourceCulture);
            }
        }
        
        internal static string Cl_Restore_From {
            get {
                return ResourceManager.GetString("Cl_Restore_From", resourceCulture);
            }
        }
        
        internal static string Cl_Restore_FromWhere {
            get {
                return ResourceManager.GetString("Cl_Restore_FromWhere", resourceCulture);
            }
        }
        
        internal static string Cl_Restore_IndexEtsngErr {
            get {
                return ResourceManager.GetString("Cl_Restore_IndexEtsngErr", resourceCulture);
            }
        }
        
        internal static string Cl_Restore_IndexGngErr {
            get {
                return ResourceManager.GetString("Cl_Restore_IndexGngErr", resourceCulture);
            }
        }
        
        internal static string Cl_Restore_NotExist {
            get {
                return ResourceManager.GetString("Cl_Restore_NotExist", resourceCulture);
            }
        }
        
        internal static string Cl_Restore_Replacement {
            get {
                return ResourceManager.GetString("Cl_Restore_Replacement", resourceCulture);
            }
        }
        
        internal static string Cl_Restore_RsCustom {
            get {
                return ResourceManager.GetString("Cl_Restore_RsCustom", resourceCulture);
            }
        }
        
        internal static string Cl_Restore_RsOner {
            get {
                return ResourceManager.GetString("Cl_Restore_RsOner", resourceCulture);
            }
        }
        
        internal static string Cl_Restore_RsOwnership {
            get {
                return ResourceManager.GetString("Cl_Restore_RsOwnership", resourceCulture);
            }
        }
        
        internal static string Cl_Restore_RsReplacing {
            get {
                return ResourceManager.GetString("Cl_Restore_RsReplacing", resourceCulture);
            }
        }
        
        internal static string Cl_Restore_RsReplacingErr {
            get {
                return ResourceManager.GetString("Cl_Restore_RsReplacingErr", resourceCulture);
            }
        }
        
        internal static string Cl_Restore_RsUsing {
            get {
                return ResourceManager.GetString("Cl_Restore_RsUsing", resourceCulture);
            }
        }
        
        internal static string Cl_Restore_RwAdminEtsng {
            get {
                return ResourceManager.GetString("Cl_Restore_RwAdminEtsng", resourceCulture);
            }
        }
        
        internal static string Cl_Restore_SetByDefault {
            get {
                return ResourceManager.GetString("Cl_Restore_SetByDefault", resourceCulture);
            }
        }
        
        internal static string Cl_Restore_To {
            get {
                return ResourceManager.GetString("Cl_Restore_To", resourceCulture);
            }
        }
        
        internal static string Cl_Restore_Where {
            get {
                return ResourceManager.GetString("Cl_Restore_Where", resourceCulture);
            }
        }
        
        internal static string Cl_ResultLogView_By {
            get {
                return ResourceManager.GetString("Cl_ResultLogView_By", resourceCulture);
            }
        }
        
        internal static string Cl_ResultLogView_CalculatedWeight {
            get {
                return ResourceManager.GetString("Cl_ResultLogView_CalculatedWeight", resourceCulture);
            }
        }
        
        internal static string Cl_ResultLogView_For {
            get {
                return ResourceManager.GetString("Cl_ResultLogView_For", resourceCulture);
            }
        }
        
        internal static string Cl_ResultLogView_Rule {
            get {
                return ResourceManager.GetString("Cl_ResultLogView_Rule", resourceCulture);
            }
        }
        
        internal static string Cl_ResultLogView_TariffForOne {
            get {
                return ResourceManager.GetString("Cl_ResultLogView_TariffForOne", resourceCulture);
            }
        }
        
        internal static string Cl_ResultLogView_UnknownLog {
            get {
                return ResourceManager.GetString("Cl_ResultLogView_UnknownLog", resourceCulture);
            }
        }
        
        internal static string Cl_ResultLogView_VatRate {
            get {
                return ResourceManager.GetString("Cl_ResultLogView_VatRate", resourceCulture);
            }
        }
        
        internal static string Cl_RouteSegmentViewElementWiz_Changed {
            get {
                return ResourceManager.GetString("Cl_RouteSegmentViewElementWiz_Changed", resourceCulture);
            }
        }
        
        internal static string Cl_RouteSegmentViewElementWiz_Distance {
            get {
                return ResourceManager.GetString("Cl_RouteSegmentViewElementWiz_Distance", resourceCulture);
            }
        }
        
        internal static string Cl_RouteSegmentViewElementWiz_Kind {
            get {
                return ResourceManager.GetString("Cl_RouteSegmentViewElementWiz_Kind", resourceCulture);
            }
        }
        
        internal static string Cl_RouteSegmentViewElementWiz_Segment {
            get {
                return ResourceManager.GetString("Cl_RouteSegmentViewElementWiz_Segment", resourceCulture);
            }
        }
        
        internal static string Cl_RouteSegmentViewElementWiz_Through {
            get {
                return ResourceManager.GetString("Cl_RouteSegmentViewElementWiz_Through", resourceCulture);
            }
        }
        
        internal static string Cl_RouteSegmentViewElementWiz_Type {
            get {
                return ResourceManager.GetString("Cl_RouteSegmentViewElementWiz_Type", resourceCulture);
            }
        }
        
        internal static string Cl_Station_Restore_NotExist {
            get {
                return ResourceManager.GetString("Cl_Station_Restore_NotExist", resourceCulture);
            }
        }
        
        internal static string Cl_Station_Restore_Removed {
            get {
                return ResourceManager.GetString("Cl_Station_Restore_Removed", resourceCulture);
            }
        }
        
        internal static string Cl_UpdateManager_AdminRights {
            get {
                return ResourceManager.GetString("Cl_UpdateManager_AdminRights", resourceCulture);
            }
        }
        
        internal static string Cl_UpdateManager_Copy {
            get {
                return ResourceManager.GetString("Cl_UpdateManager_Copy", resourceCulture);
            }
        }
        
        internal static string Cl_UpdateManager_Full {
            get {
                return ResourceManager.GetString("Cl_UpdateManager_Full", resourceCulture);
            }
        }
        
        internal static string Cl_UpdateManager_FullCopy {
            get {
                return ResourceManager.GetString("Cl_UpdateManager_FullCopy", resourceCulture);
            }
        }
        
        internal static string Cl_UpdateManager_InfoCreated {
            get {
                return ResourceManager.GetString("Cl_UpdateManager_InfoCreated", resourceCulture);
            }
        }
        
        internal static string Cl_UpdateManager_InfoDescription {
            get {
                return ResourceManager.GetString("Cl_UpdateManager_InfoDescription", resourceCulture);
            }
        }
        
        internal static string Cl_UpdateManager_InfoSaved {
            get {
                return ResourceManager.GetString("Cl_UpdateManager_InfoSaved", resourceCulture);
            }
        }
        
        internal static string Cl_UpdateManager_InfoType {
            get {
                return ResourceManager.GetString("Cl_UpdateManager_InfoType", resourceCulture);
            }
        }
        
        internal static string Cl_UpdateManager_InfoVersion {
            get {
                return ResourceManager.GetString("Cl_UpdateManager_InfoVersion", resourceCulture);
            }
        }
        
        internal static string Cl_UpdateManager_Patch {
            get {
                return ResourceManager.GetString("Cl_UpdateManager_Patch", resourceCulture);
            }
        }
        
        internal static string Common_Add {
            get {
                return ResourceManager.GetString("Common_Add", resourceCulture);
            }
        }
        
        internal static string Common_All {
            get {
                return ResourceManager.GetString("Common_All", resourceCulture);
            }
        }
        
        internal static string Common_AllFiles {
            get {
                return ResourceManager.GetString("Common_AllFiles", resourceCulture);
            }
        }
        
        internal static string Common_Attention {
            get {
                return ResourceManager.GetString("Common_Attention", resourceCulture);
            }
        }
        
        internal static string Common_CalculatingRouteErr {
            get {
                return ResourceManager.GetString("Common_CalculatingRouteErr", resourceCulture);
            }
        }
        
        internal static string Common_Cancel {
            get {
                return ResourceManager.GetString("Common_Cancel", resourceCulture);
            }
        }
        
        internal static string Common_CannotSelect {
            get {
                return ResourceManager.GetString("Common_CannotSelect", resourceCulture);
            }
        }
        
        internal static string Common_Cargo {
            get {
                return ResourceManager.GetString("Common_Cargo", resourceCulture);
            }
        }
        
        internal static string Common_CargoEstimation {
            get {
                return ResourceManager.GetString("Common_CargoEstimation", resourceCulture);
            }
        }
        
        internal static string Common_CertificateFiles {
            get {
                return ResourceManager.GetString("Common_CertificateFiles", resourceCulture);
            }
        }
        
        internal static string Common_Clients {
            get {
                return ResourceManager.GetString("Common_Clients", resourceCulture);
            }
        }
        
        internal static string Common_Coefficients {
            get {
                return ResourceManager.GetString("Common_Coefficients", resourceCulture);
            }
        }
        
        internal static string Common_Conductors {
            get {
                return ResourceManager.GetString("Common_Conductors", resourceCulture);
            }
        }
        
        internal static string Common_Cont {
            get {
                return ResourceManager.GetString("Common_Cont", resourceCulture);
            }
        }
        
        internal static string Common_Container {
            get {
                return ResourceManager.GetString("Common_Container", resourceCulture);
            }
        }
        
        internal static string Common_Containers {
            get {
                return ResourceManager.GetString("Common_Containers", resourceCulture);
            }
        }
        
        internal static string Common_Continue {
            get {
                return ResourceManager.GetString("Common_Continue", resourceCulture);
            }
        }
        
        internal static string Common_ContinueCalculation {
            get {
                return ResourceManager.GetString("Common_ContinueCalculation", resourceCulture);
            }
        }
        
        internal static string Common_Country {
            get {
                return ResourceManager.GetString("Common_Country", resourceCulture);
            }
        }
        
        internal static string Common_Currency {
            get {
                return ResourceManager.GetString("Common_Currency", resourceCulture);
            }
        }
        
        internal static string Common_DataInputCriticalErr {
            get {
                return ResourceManager.GetString("Common_DataInputCriticalErr", resourceCulture);
            }
        }
        
        internal static string Common_Day {
            get {
                return ResourceManager.GetString("Common_Day", resourceCulture);
            }
        }
        
        internal static string Common_Delete {
            get {
                return ResourceManager.GetString("Common_Delete", resourceCulture);
            }
        }
        
        internal static string Common_Dispatch {
            get {
                return ResourceManager.GetString("Common_Dispatch", resourceCulture);
            }
        }
        
        internal static string Common_Error {
            get {
                return ResourceManager.GetString("Common_Error", resourceCulture);
            }
        }
        
        internal static string Common_ErrorFatal {
            get {
                return ResourceManager.GetString("Common_ErrorFatal", resourceCulture);
            }
        }
        
        internal static string Common_ESR {
            get {
                return ResourceManager.GetString("Common_ESR", resourceCulture);
            }
        }
        
        internal static string Common_ETSNG {
            get {
                return ResourceManager.GetString("Common_ETSNG", resourceCulture);
            }
        }
        
        internal static string Common_Exit {
            get {
                return ResourceManager.GetString("Common_Exit", resourceCulture);
            }
        }
        
        internal static string Common_FieldInputErr {
            get {
                return ResourceManager.GetString("Common_FieldInputErr", resourceCulture);
            }
        }
        
        internal static string Common_FormationPlan {
            get {
                return ResourceManager.GetString("Common_FormationPlan", resourceCulture);
            }
        }
        
        internal static string Common_Forwarder {
            get {
                return ResourceManager.GetString("Common_Forwarder", resourceCulture);
            }
        }
        
        internal static string Common_GNG {
            get {
                return ResourceManager.GetString("Common_GNG", resourceCulture);
            }
        }
        
        internal static string Common_ImportDocument {
            get {
                return ResourceManager.GetString("Common_ImportDocument", resourceCulture);
            }
        }
        
        internal static string Common_Info {
            get {
                return ResourceManager.GetString("Common_Info", resourceCulture);
            }
        }
        
        internal static string Common_InvalidValueFormat {
            get {
                return ResourceManager.GetString("Common_InvalidValueFormat", resourceCulture);
            }
        }
        
        internal static string Common_Km {
            get {
                return ResourceManager.GetString("Common_Km", resourceCulture);
            }
        }
        
        internal static string Common_ListErr {
            get {
                return ResourceManager.GetString("Common_ListErr", resourceCulture);
            }
        }
        
        internal static string Common_ListWarningMsg {
            get {
                return ResourceManager.GetString("Common_ListWarningMsg", resourceCulture);
            }
        }
        
        internal static string Common_LoadCapacityAbb {
            get {
                return ResourceManager.GetString("Common_LoadCapacityAbb", resourceCulture);
            }
        }
        
        internal static string Common_Locomotive {
            get {
                return ResourceManager.GetString("Common_Locomotive", resourceCulture);
            }
        }
        
        internal static string Common_No {
            get {
                return ResourceManager.GetString("Common_No", resourceCulture);
            }
        }
        
        internal static string Common_NotSet {
            get {
                return ResourceManager.GetString("Common_NotSet", resourceCulture);
            }
        }
        
        internal static string Common_ObjProperties {
            get {
                return ResourceManager.GetString("Common_ObjProperties", resourceCulture);
            }
        }
        
        internal static string Common_Ok {
            get {
                return ResourceManager.GetString("Common_Ok", resourceCulture);
            }
        }
        
        internal static string Common_Oparations {
            get {
                return ResourceManager.GetString("Common_Oparations", resourceCulture);
            }
        }
        
        internal static string Common_Plan {
            get {
                return ResourceManager.GetString("Common_Plan", resourceCulture);
            }
        }
        
        internal static string Common_Recipient {
            get {
                return ResourceManager.GetString("Common_Recipient", resourceCulture);
            }
        }
        
        internal static string Common_Region {
            get {
                return ResourceManager.GetString("Common_Region", resourceCulture);
            }
        }
        
        internal static string Common_Return {
            get {
                return ResourceManager.GetString("Common_Return", resourceCulture);
            }
        }
        
        internal static string Common_Road {
            get {
                return ResourceManager.GetString("Common_Road", resourceCulture);
            }
        }
        
        internal static string Common_Route {
            get {
                return ResourceManager.GetString("Common_Route", resourceCulture);
            }
        }
        
        internal static string Common_RS {
            get {
                return ResourceManager.GetString("Common_RS", resourceCulture);
            }
        }
        
        internal static string Common_RsAxles {
            get {
                return ResourceManager.GetString("Common_RsAxles", resourceCulture);
            }
        }
        
        internal static string Common_RsType {
            get {
                return ResourceManager.GetString("Common_RsType", resourceCulture);
            }
        }
        
        internal static string Common_RwAdmin {
            get {
                return ResourceManager.GetString("Common_RwAdmin", resourceCulture);
            }
        }
        
        internal static string Common_Save {
            get {
                return ResourceManager.GetString("Common_Save", resourceCulture);
            }
        }
        
        internal static string Common_SavedDataCannotUse {
            get {
                return ResourceManager.GetString("Common_SavedDataCannotUse", resourceCulture);
            }
        }
        
        internal static string Common_Sender {
            get {
                return ResourceManager.GetString("Common_Sender", resourceCulture);
            }
        }
        
        internal static string Common_Show {
            get {
                return ResourceManager.GetString("Common_Show", resourceCulture);
            }
        }
        
        internal static string Common_Speed {
            get {
                return ResourceManager.GetString("Common_Speed", resourceCulture);
            }
        }
        
        internal static string Common_StnDeparture {
            get {
                return ResourceManager.GetString("Common_StnDeparture", resourceCulture);
            }
        }
        
        internal static string Common_StnDestination {
            get {
                return ResourceManager.GetString("Common_StnDestination", resourceCulture);
            }
        }
        
        internal static string Common_StnExport {
            get {
                return ResourceManager.GetString("Common_StnExport", resourceCulture);
            }
        }
        
        internal static string Common_StnExportShort {
            get {
                return ResourceManager.GetString("Common_StnExportShort", resourceCulture);
            }
        }
        
        internal static string Common_StnExportStn {
            get {
                return ResourceManager.GetString("Common_StnExportStn", resourceCulture);
            }
        }
        
        internal static string Common_StnFirst {
            get {
                return ResourceManager.GetString("Common_StnFirst", resourceCulture);
            }
        }
        
        internal static string Common_StnLast {
            get {
                return ResourceManager.GetString("Common_StnLast", resourceCulture);
            }
        }
        
        internal static string Common_StnPort {
            get {
                return ResourceManager.GetString("Common_StnPort", resourceCulture);
            }
        }
        
        internal static string Common_StnPortShort {
            get {
                return ResourceManager.GetString("Common_StnPortShort", resourceCulture);
            }
        }
        
        internal static string Common_StnPortStn {
            get {
                return ResourceManager.GetString("Common_StnPortStn", resourceCulture);
            }
        }
        
        internal static string Common_StnReturn {
            get {
                return ResourceManager.GetString("Common_StnReturn", resourceCulture);
            }
        }
        
        internal static string Common_StnsThrough {
            get {
                return ResourceManager.GetString("Common_StnsThrough", resourceCulture);
            }
        }
        
        internal static string Common_StnSupply {
            get {
                return ResourceManager.GetString("Common_StnSupply", resourceCulture);
            }
        }
        
        internal static string Common_StnTransit {
            get {
                return ResourceManager.GetString("Common_StnTransit", resourceCulture);
            }
        }
        
        internal static string Common_StnVia {
            get {
                return ResourceManager.GetString("Common_StnVia", resourceCulture);
            }
        }
        
        internal static string Common_StringFormatErr {
            get {
                return ResourceManager.GetString("Common_StringFormatErr", resourceCulture);
            }
        }
        
        internal static string Common_T {
            get {
                return ResourceManager.GetString("Common_T", resourceCulture);
            }
        }
        
        internal static string Common_TariffScheme {
            get {
                return ResourceManager.GetString("Common_TariffScheme", resourceCulture);
            }
        }
        
        internal static string Common_TransportationType {
            get {
                return ResourceManager.GetString("Common_TransportationType", resourceCulture);
            }
        }
        
        internal static string Common_UnsavedCalculationExist {
            get {
                return ResourceManager.GetString("Common_UnsavedCalculationExist", resourceCulture);
            }
        }
        
        internal static string Common_UnsavedDataLost {
            get {
                return ResourceManager.GetString("Common_UnsavedDataLost", resourceCulture);
            }
        }
        
        internal static string Common_UnusedRwAdmins {
            get {
                return ResourceManager.GetString("Common_UnusedRwAdmins", resourceCulture);
            }
        }
        
        internal static string Common_ValueMustBe {
            get {
                return ResourceManager.GetString("Common_ValueMustBe", resourceCulture);
            }
        }
        
        internal static string Common_VAT {
            get {
                return ResourceManager.GetString("Common_VAT", resourceCulture);
            }
        }
        
        internal static string Common_Wag {
            get {
                return ResourceManager.GetString("Common_Wag", resourceCulture);
            }
        }
        
        internal static string Common_WagonGroup {
            get {
                return ResourceManager.GetString("Common_WagonGroup", resourceCulture);
            }
        }
        
        internal static string Common_Wagons {
            get {
                return ResourceManager.GetString("Common_Wagons", resourceCulture);
            }
        }
        
        internal static string Common_WarningMsgsExist {
            get {
                return ResourceManager.GetString("Common_WarningMsgsExist", resourceCulture);
            }
        }
        
        internal static string Common_Warnings {
            get {
                return ResourceManager.GetString("Common_Warnings", resourceCulture);
            }
        }
        
        internal static string Common_Yes {
            get {
                return ResourceManager.GetString("Common_Yes", resourceCulture);
            }
        }
        
        internal static string fAbout_AppDescription {
            get {
                return ResourceManager.GetString("fAbout_AppDescription", resourceCulture);
            }
        }
        
        internal static string fAboutLicense_CerImport {
            get {
                return ResourceManager.GetString("fAboutLicense_CerImport", resourceCulture);
            }
        }
        
        internal static string fAboutLicense_CerImportErr {
            get {
                return ResourceManager.GetString("fAboutLicense_CerImportErr", resourceCulture);
            }
        }
        
        internal static string fAboutLicense_CerImportOk {
            get {
                return ResourceManager.GetString("fAboutLicense_CerImportOk", resourceCulture);
            }
        }
        
        internal static string fAboutLicense_Demo {
            get {
                return ResourceManager.GetString("fAboutLicense_Demo", resourceCulture);
            }
        }
        
        internal static string fAboutLicense_Forbidden {
            get {
                return ResourceManager.GetString("fAboutLicense_Forbidden", resourceCulture);
            }
        }
        
        internal static string fAboutLicense_Missing {
            get {
                return ResourceManager.GetString("fAboutLicense_Missing", resourceCulture);
            }
        }
        
        internal static string fAboutLicense_NotLimited {
            get {
                return ResourceManager.GetString("fAboutLicense_NotLimited", resourceCulture);
            }
        }
        
        internal static string fAboutLicense_Valid {
            get {
                return ResourceManager.GetString("fAboutLicense_Valid", resourceCulture);
            }
        }
        
        internal static string fAppSettings_FolderName {
            get {
                return ResourceManager.GetString("fAppSettings_FolderName", resourceCulture);
            }
        }
        
        internal static string fAppSettings_Reset {
            get {
                return ResourceManager.GetString("fAppSettings_Reset", resourceCulture);
            }
        }
        
        internal static string fAppSettings_Restart {
            get {
                return ResourceManager.GetString("fAppSettings_Restart", resourceCulture);
            }
        }
        
        internal static string fAppUpdate_ManyUsers {
            get {
                return ResourceManager.GetString("fAppUpdate_ManyUsers", resourceCulture);
            }
        }
        
        internal static string fAppUpdate_UpdateDisable {
            get {
                return ResourceManager.GetString("fAppUpdate_UpdateDisable", resourceCulture);
            }
        }
        
        internal static string fConsSavePromted_TemplateDescription {
            get {
                return ResourceManager.GetString("fConsSavePromted_TemplateDescription", resourceCulture);
            }
        }
        
        internal static string fConsSavePromted_TemplateEditing {
            get {
                return ResourceManager.GetString("fConsSavePromted_TemplateEditing", resourceCulture);
            }
        }
        
        internal static string fConsSavePromted_TemplateSaving {
            get {
                return ResourceManager.GetString("fConsSavePromted_TemplateSaving", resourceCulture);
            }
        }
        
        internal static string fConsSavePromted_TemplateValidate {
            get {
                return ResourceManager.GetString("fConsSavePromted_TemplateValidate", resourceCulture);
            }
        }
        
        internal static string fConsTemplates_CannotSelect {
            get {
                return ResourceManager.GetString("fConsTemplates_CannotSelect", resourceCulture);
            }
        }
        
        internal static string fConsTemplates_Delete {
            get {
                return ResourceManager.GetString("fConsTemplates_Delete", resourceCulture);
            }
        }
        
        internal static string fConsTemplates_Import {
            get {
                return ResourceManager.GetString("fConsTemplates_Import", resourceCulture);
            }
        }
        
        internal static string fConsTemplates_ImportOk {
            get {
                return ResourceManager.GetString("fConsTemplates_ImportOk", resourceCulture);
            }
        }
        
        internal static string fConsTemplates_RecoveryFatal {
            get {
                return ResourceManager.GetString("fConsTemplates_RecoveryFatal", resourceCulture);
            }
        }
        
        internal static string fCurrencyRate_AddErr {
            get {
                return ResourceManager.GetString("fCurrencyRate_AddErr", resourceCulture);
            }
        }
        
        internal static string fCurrencyRate_AddRecord {
            get {
                return ResourceManager.GetString("fCurrencyRate_AddRecord", resourceCulture);
            }
        }
        
        internal static string fCurrencyRate_Any {
            get {
                return ResourceManager.GetString("fCurrencyRate_Any", resourceCulture);
            }
        }
        
        internal static string fCurrencyRate_DeleteErr {
            get {
                return ResourceManager.GetString("fCurrencyRate_DeleteErr", resourceCulture);
            }
        }
        
        internal static string fCurrencyRate_DeleteRecord {
            get {
                return ResourceManager.GetString("fCurrencyRate_DeleteRecord", resourceCulture);
            }
        }
        
        internal static string fCurrencyRate_EditRecord {
            get {
                return ResourceManager.GetString("fCurrencyRate_EditRecord", resourceCulture);
            }
        }
        
        internal static string fCurrencyRate_SaveErr {
            get {
                return ResourceManager.GetString("fCurrencyRate_SaveErr", resourceCulture);
            }
        }
        
        internal static string fCurrencyRate_ServerErr {
            get {
                return ResourceManager.GetString("fCurrencyRate_ServerErr", resourceCulture);
            }
        }
        
        internal static string fCurrencyRate_Url {
            get {
                return ResourceManager.GetString("fCurrencyRate_Url", resourceCulture);
            }
        }
        
        internal static string fDgvColumnsConfig_Columns {
            get {
                return ResourceManager.GetString("fDgvColumnsConfig_Columns", resourceCulture);
            }
        }
        
        internal static string fDocArchive_CalculationIsEmpty {
            get {
                return ResourceManager.GetString("fDocArchive_CalculationIsEmpty", resourceCulture);
            }
        }
        
        internal static string fDocArchive_CannotSelect {
            get {
                return ResourceManager.GetString("fDocArchive_CannotSelect", resourceCulture);
            }
        }
        
        internal static string fDocArchive_CustomRouteNotRastore {
            get {
                return ResourceManager.GetString("fDocArchive_CustomRouteNotRastore", resourceCulture);
            }
        }
        
        internal static string fDocArchive_DeleteCalculation {
            get {
                return ResourceManager.GetString("fDocArchive_DeleteCalculation", resourceCulture);
            }
        }
        
        internal static string fDocArchive_DeleteCalculationAll {
            get {
                return ResourceManager.GetString("fDocArchive_DeleteCalculationAll", resourceCulture);
            }
        }
        
        internal static string fDocArchive_DocCount {
            get {
                return ResourceManager.GetString("fDocArchive_DocCount", resourceCulture);
            }
        }
        
        internal static string fDocArchive_Export {
            get {
                return ResourceManager.GetString("fDocArchive_Export", resourceCulture);
            }
        }
        
        internal static string fDocArchive_Import {
            get {
                return ResourceManager.GetString("fDocArchive_Import", resourceCulture);
            }
        }
        
        internal static string fDocArchive_ImportSuccessfully {
            get {
                return ResourceManager.GetString("fDocArchive_ImportSuccessfully", resourceCulture);
            }
        }
        
        internal static string fDocArchive_ImportSuccessfullyInfo {
            get {
                return ResourceManager.GetString("fDocArchive_ImportSuccessfullyInfo", resourceCulture);
            }
        }
        
        internal static string fDocArchive_NotImplemented {
            get {
                return ResourceManager.GetString("fDocArchive_NotImplemented", resourceCulture);
            }
        }
        
        internal static string fDocArchive_OnDate {
            get {
                return ResourceManager.GetString("fDocArchive_OnDate", resourceCulture);
            }
        }
        
        internal static string fDocArchive_Open {
            get {
                return ResourceManager.GetString("fDocArchive_Open", resourceCulture);
            }
        }
        
        internal static string fDocArchive_Recalculate {
            get {
                return ResourceManager.GetString("fDocArchive_Recalculate", resourceCulture);
            }
        }
        
        internal static string fDocArchive_Rename {
            get {
                return ResourceManager.GetString("fDocArchive_Rename", resourceCulture);
            }
        }
        
        internal static string fDocArchive_RestoreCalculationFatal {
            get {
                return ResourceManager.GetString("fDocArchive_RestoreCalculationFatal", resourceCulture);
            }
        }
        
        internal static string fDocArchive_RouteNotExist {
            get {
                return ResourceManager.GetString("fDocArchive_RouteNotExist", resourceCulture);
            }
        }
        
        internal static string fDocArchive_Templates {
            get {
                return ResourceManager.GetString("fDocArchive_Templates", resourceCulture);
            }
        }
        
        internal static string fDocArchiveAddPromted_Add {
            get {
                return ResourceManager.GetString("fDocArchiveAddPromted_Add", resourceCulture);
            }
        }
        
        internal static string fDocArchiveAddPromted_NotSelected {
            get {
                return ResourceManager.GetString("fDocArchiveAddPromted_NotSelected", resourceCulture);
            }
        }
        
        internal static string fDocHeaderEdit_Add {
            get {
                return ResourceManager.GetString("fDocHeaderEdit_Add", resourceCulture);
            }
        }
        
        internal static string fDocHeaderEdit_Edit {
            get {
                return ResourceManager.GetString("fDocHeaderEdit_Edit", resourceCulture);
            }
        }
        
        internal static string fDocHeaderEdit_FieldIsEmpty {
            get {
                return ResourceManager.GetString("fDocHeaderEdit_FieldIsEmpty", resourceCulture);
            }
        }
        
        internal static string fEtsng_EmptySeleted {
            get {
                return ResourceManager.GetString("fEtsng_EmptySeleted", resourceCulture);
            }
        }
        
        internal static string fMain_AlreadySearchUpdate {
            get {
                return ResourceManager.GetString("fMain_AlreadySearchUpdate", resourceCulture);
            }
        }
        
        internal static string fMain_CalculationProgress {
            get {
                return ResourceManager.GetString("fMain_CalculationProgress", resourceCulture);
            }
        }
        
        internal static string fMain_Demo {
            get {
                return ResourceManager.GetString("fMain_Demo", resourceCulture);
            }
        }
        
        internal static string fMain_DemoExtend {
            get {
                return ResourceManager.GetString("fMain_DemoExtend", resourceCulture);
            }
        }
        
        internal static string fMain_LicenseExpire {
            get {
                return ResourceManager.GetString("fMain_LicenseExpire", resourceCulture);
            }
        }
        
        internal static string fMain_LoadingData {
            get {
                return ResourceManager.GetString("fMain_LoadingData", resourceCulture);
            }
        }
        
        internal static string fMain_NewUpdateExist {
            get {
                return ResourceManager.GetString("fMain_NewUpdateExist", resourceCulture);
            }
        }
        
        internal static string fMain_NewUpdateNotExist {
            get {
                return ResourceManager.GetString("fMain_NewUpdateNotExist", resourceCulture);
            }
        }
        
        internal static string fMain_RatesAreActual {
            get {
                return ResourceManager.GetString("fMain_RatesAreActual", resourceCulture);
            }
        }
        
        internal static string fMain_RatesDownloadErr {
            get {
                return ResourceManager.GetString("fMain_RatesDownloadErr", resourceCulture);
            }
        }
        
        internal static string fMain_UnknownCalculation {
            get {
                return ResourceManager.GetString("fMain_UnknownCalculation", resourceCulture);
            }
        }
        
        internal static string fMain_UpdateDownloaded {
            get {
                return ResourceManager.GetString("fMain_UpdateDownloaded", resourceCulture);
            }
        }
        
        internal static string fMain_UpdateReceive {
            get {
                return ResourceManager.GetString("fMain_UpdateReceive", resourceCulture);
            }
        }
        
        internal static string fMain_UpdateReceiveErr {
            get {
                return ResourceManager.GetString("fMain_UpdateReceiveErr", resourceCulture);
            }
        }
        
        internal static string fMain_UpdateRequest {
            get {
                return ResourceManager.GetString("fMain_UpdateRequest", resourceCulture);
            }
        }
        
        internal static string fMain_Ver {
            get {
                return ResourceManager.GetString("fMain_Ver", resourceCulture);
            }
        }
        
        internal static string fMain_Ver2 {
            get {
                return ResourceManager.GetString("fMain_Ver2", resourceCulture);
            }
        }
        
        internal static string fMapExt_Center {
            get {
                return ResourceManager.GetString("fMapExt_Center", resourceCulture);
            }
        }
        
        internal static string fMapExt_Clear {
            get {
                return ResourceManager.GetString("fMapExt_Clear", resourceCulture);
            }
        }
        
        internal static string fMapExt_DataIsEmpty {
            get {
                return ResourceManager.GetString("fMapExt_DataIsEmpty", resourceCulture);
            }
        }
        
        internal static string fMapExt_InputErr {
            get {
                return ResourceManager.GetString("fMapExt_InputErr", resourceCulture);
            }
        }
        
        internal static string fMapExt_Layers {
            get {
                return ResourceManager.GetString("fMapExt_Layers", resourceCulture);
            }
        }
        
        internal static string fMapExt_MapModuleErr {
            get {
                return ResourceManager.GetString("fMapExt_MapModuleErr", resourceCulture);
            }
        }
        
        internal static string fMapExt_Navigator {
            get {
                return ResourceManager.GetString("fMapExt_Navigator", resourceCulture);
            }
        }
        
        internal static string fMapExt_RouteCons {
            get {
                return ResourceManager.GetString("fMapExt_RouteCons", resourceCulture);
            }
        }
        
        internal static string fMapGuid_AlreadyMarked {
            get {
                return ResourceManager.GetString("fMapGuid_AlreadyMarked", resourceCulture);
            }
        }
        
        internal static string fMapGuid_MaxSelected {
            get {
                return ResourceManager.GetString("fMapGuid_MaxSelected", resourceCulture);
            }
        }
        
        internal static string fMapGuid_TemplateExists {
            get {
                return ResourceManager.GetString("fMapGuid_TemplateExists", resourceCulture);
            }
        }
        
        internal static string fMapGuideSearch_AllObjects {
            get {
                return ResourceManager.GetString("fMapGuideSearch_AllObjects", resourceCulture);
            }
        }
        
        internal static string fMapGuideSearch_SearchValue {
            get {
                return ResourceManager.GetString("fMapGuideSearch_SearchValue", resourceCulture);
            }
        }
        
        internal static string fMapGuideTemplate_TamplateNameErr {
            get {
                return ResourceManager.GetString("fMapGuideTemplate_TamplateNameErr", resourceCulture);
            }
        }
        
        internal static string fMapRouteList_RouteColor {
            get {
                return ResourceManager.GetString("fMapRouteList_RouteColor", resourceCulture);
            }
        }
        
        internal static string fObjProperties_LabelOnMap {
            get {
                return ResourceManager.GetString("fObjProperties_LabelOnMap", resourceCulture);
            }
        }
        
        internal static string fObjProperties_List {
            get {
                return ResourceManager.GetString("fObjProperties_List", resourceCulture);
            }
        }
        
        internal static string fPdfView_Help {
            get {
                return ResourceManager.GetString("fPdfView_Help", resourceCulture);
            }
        }
        
        internal static string fPdfView_TitleLicense {
            get {
                return ResourceManager.GetString("fPdfView_TitleLicense", resourceCulture);
            }
        }
        
        internal static string fPdfView_TitlePrivacyPolicy {
            get {
                return ResourceManager.GetString("fPdfView_TitlePrivacyPolicy", resourceCulture);
            }
        }
        
        internal static string fRoutTemplate_DeleteSelected {
            get {
                return ResourceManager.GetString("fRoutTemplate_DeleteSelected", resourceCulture);
            }
        }
        
        internal static string fRoutTemplate_SavedDataNotActual {
            get {
                return ResourceManager.GetString("fRoutTemplate_SavedDataNotActual", resourceCulture);
            }
        }
        
        internal static string fRsClassifier_Containers {
            get {
                return ResourceManager.GetString("fRsClassifier_Containers", resourceCulture);
            }
        }
        
        internal static string fRsClassifier_Hoppers {
            get {
                return ResourceManager.GetString("fRsClassifier_Hoppers", resourceCulture);
            }
        }
        
        internal static string fRsClassifier_Length {
            get {
                return ResourceManager.GetString("fRsClassifier_Length", resourceCulture);
            }
        }
        
        internal static string fRsClassifier_Locomotives {
            get {
                return ResourceManager.GetString("fRsClassifier_Locomotives", resourceCulture);
            }
        }
        
        internal static string fRsClassifier_Platforms {
            get {
                return ResourceManager.GetString("fRsClassifier_Platforms", resourceCulture);
            }
        }
        
        internal static string fRsClassifier_Refrigerators {
            get {
                return ResourceManager.GetString("fRsClassifier_Refrigerators", resourceCulture);
            }
        }
        
        internal static string fRsClassifier_Rs {
            get {
                return ResourceManager.GetString("fRsClassifier_Rs", resourceCulture);
            }
        }
        
        internal static string fRsClassifier_RsNoSelected {
            get {
                return ResourceManager.GetString("fRsClassifier_RsNoSelected", resourceCulture);
            }
        }
        
        internal static string fRsClassifier_Tanks {
            get {
                return ResourceManager.GetString("fRsClassifier_Tanks", resourceCulture);
            }
        }
        
        internal static string fRsClassifier_Tare {
            get {
                return ResourceManager.GetString("fRsClassifier_Tare", resourceCulture);
            }
        }
        
        internal static string fRsClassifier_Transporters {
            get {
                return ResourceManager.GetString("fRsClassifier_Transporters", resourceCulture);
            }
        }
        
        internal static string fRsClassifier_Wagons {
            get {
                return ResourceManager.GetString("fRsClassifier_Wagons", resourceCulture);
            }
        }
        
        internal static string fRsClassifierFilter_Bulk {
            get {
                return ResourceManager.GetString("fRsClassifierFilter_Bulk", resourceCulture);
            }
        }
        
        internal static string fRsClassifierFilter_Cargos {
            get {
                return ResourceManager.GetString("fRsClassifierFilter_Cargos", resourceCulture);
            }
        }
        
        internal static string fRsClassifierFilter_Dangerous {
            get {
                return ResourceManager.GetString("fRsClassifierFilter_Dangerous", resourceCulture);
            }
        }
        
        internal static string fRsClassifierFilter_FilterElements {
            get {
                return ResourceManager.GetString("fRsClassifierFilter_FilterElements", resourceCulture);
            }
        }
        
        internal static string fRsClassifierFilter_Oversized {
            get {
                return ResourceManager.GetString("fRsClassifierFilter_Oversized", resourceCulture);
            }
        }
        
        internal static string fRsClassifierFilter_Perishable {
            get {
                return ResourceManager.GetString("fRsClassifierFilter_Perishable", resourceCulture);
            }
        }
        
        internal static string fRsClassifierFilter_TransportationTypes {
            get {
                return ResourceManager.GetString("fRsClassifierFilter_TransportationTypes", resourceCulture);
            }
        }
        
        internal static string fUpdateDescription_LocalUpdateInfoNotAvailable {
            get {
                return ResourceManager.GetString("fUpdateDescription_LocalUpdateInfoNotAvailable", resourceCulture);
            }
        }
        
        internal static string fUpdateDescription_TariffErrorTryLater {
            get {
                return ResourceManager.GetString("fUpdateDescription_TariffErrorTryLater", resourceCulture);
            }
        }
        
        internal static string fwConsRouteInput_RouteChanged {
            get {
                return ResourceManager.GetString("fwConsRouteInput_RouteChanged", resourceCulture);
            }
        }
        
        internal static string fwConsRouteInput_RouteNotes {
            get {
                return ResourceManager.GetString("fwConsRouteInput_RouteNotes", resourceCulture);
            }
        }
        
        internal static string fwConsRouteInput_SavedDataNotActual {
            get {
                return ResourceManager.GetString("fwConsRouteInput_SavedDataNotActual", resourceCulture);
            }
        }
        
        internal static string fwContainerListEdit_CannotBeAdded {
            get {
                return ResourceManager.GetString("fwContainerListEdit_CannotBeAdded", resourceCulture);
            }
        }
        
        internal static string fwContainerListEdit_CannotBeDeleted {
            get {
                return ResourceManager.GetString("fwContainerListEdit_CannotBeDeleted", resourceCulture);
            }
        }
        
        internal static string fwContainerListEdit_Empty {
            get {
                return ResourceManager.GetString("fwContainerListEdit_Empty", resourceCulture);
            }
        }
        
        internal static string fwContainerListEdit_ForCargo {
            get {
                return ResourceManager.GetString("fwContainerListEdit_ForCargo", resourceCulture);
            }
        }
        
        internal static string fwContainerListEdit_LoadWeight {
            get {
                return ResourceManager.GetString("fwContainerListEdit_LoadWeight", resourceCulture);
            }
        }
        
        internal static string fwContainerListEdit_MaxNumber {
            get {
                return ResourceManager.GetString("fwContainerListEdit_MaxNumber", resourceCulture);
            }
        }
        
        internal static string fwDocCalc_CalcDocClose {
            get {
                return ResourceManager.GetString("fwDocCalc_CalcDocClose", resourceCulture);
            }
        }
        
        internal static string fwDocCalc_CalculationOn {
            get {
                return ResourceManager.GetString("fwDocCalc_CalculationOn", resourceCulture);
            }
        }
        
        internal static string fwDocCalc_ConsProperties {
            get {
                return ResourceManager.GetString("fwDocCalc_ConsProperties", resourceCulture);
            }
        }
        
        internal static string fwDocCalc_CustomRoute {
            get {
                return ResourceManager.GetString("fwDocCalc_CustomRoute", resourceCulture);
            }
        }
        
        internal static string fwDocCalc_CustomRouteUnrestored {
            get {
                return ResourceManager.GetString("fwDocCalc_CustomRouteUnrestored", resourceCulture);
            }
        }
        
        internal static string fwDocCalc_DocAlreadySaved {
            get {
                return ResourceManager.GetString("fwDocCalc_DocAlreadySaved", resourceCulture);
            }
        }
        
        internal static string fwDocCalc_DocSavedSuccessfully {
            get {
                return ResourceManager.GetString("fwDocCalc_DocSavedSuccessfully", resourceCulture);
            }
        }
        
        internal static string fwDocCalc_Group {
            get {
                return ResourceManager.GetString("fwDocCalc_Group", resourceCulture);
            }
        }
        
        internal static string fwDocCalc_New {
            get {
                return ResourceManager.GetString("fwDocCalc_New", resourceCulture);
            }
        }
        
        internal static string fwDocCalc_NoRoute {
            get {
                return ResourceManager.GetString("fwDocCalc_NoRoute", resourceCulture);
            }
        }
        
        internal static string fwDocCalc_Print {
            get {
                return ResourceManager.GetString("fwDocCalc_Print", resourceCulture);
            }
        }
        
        internal static string fwDocCalc_Template {
            get {
                return ResourceManager.GetString("fwDocCalc_Template", resourceCulture);
            }
        }
        
        internal static string fwRouteViaEdit_DistancesChanged {
            get {
                return ResourceManager.GetString("fwRouteViaEdit_DistancesChanged", resourceCulture);
            }
        }
        
        internal static string fwRouteViaEdit_LostChenged {
            get {
                return ResourceManager.GetString("fwRouteViaEdit_LostChenged", resourceCulture);
            }
        }
        
        internal static string fwStnFilter_RangesErr {
            get {
                return ResourceManager.GetString("fwStnFilter_RangesErr", resourceCulture);
            }
        }
        
        internal static string fwStnSearchExt_AllOccurrences {
            get {
                return ResourceManager.GetString("fwStnSearchExt_AllOccurrences", resourceCulture);
            }
        }
        
        internal static string fwStnSearchExt_ServicesOr {
            get {
                return ResourceManager.GetString("fwStnSearchExt_ServicesOr", resourceCulture);
            }
        }
        
        internal static string fwWagonListEdit_CannotBeAdded {
            get {
                return ResourceManager.GetString("fwWagonListEdit_CannotBeAdded", resourceCulture);
            }
        }
        
        internal static string fwWagonListEdit_CannotBeDeleted {
            get {
                return ResourceManager.GetString("fwWagonListEdit_CannotBeDeleted", resourceCulture);
            }
        }
        
        internal static string fwWagonListEdit_LoadWeight {
            get {
                return ResourceManager.GetString("fwWagonListEdit_LoadWeight", resourceCulture);
            }
        }
        
        internal static string fwWagonListEdit_MaxNumber {
            get {
                return ResourceManager.GetString("fwWagonListEdit_MaxNumber", resourceCulture);
            }
        }
        
        internal static string InputErrorRepairBase_ResourceErr {
            get {
                return ResourceManager.GetString("InputErrorRepairBase_ResourceErr", resourceCulture);
            }
        }
        
        internal static string InputErrorRepairBase_WindowErr {
            get {
                return ResourceManager.GetString("InputErrorRepairBase_WindowErr", resourceCulture);
            }
        }
    }
}
