-- The five staging tables that ImportWellBoreRaw empties and loads: columns as in its INSERTs.

CREATE TABLE WellBoreTechnicalDataRootSegment (
    Status int, RRCTapeRecordId varchar(2), WBAPICounty varchar(3), WBAPIUnique varchar(5),
    WBNxtAvailSuffix varchar(2), WBNxtAvailHoleChgeNbr varchar(2), WBFieldDistrict varchar(2),
    WBResCntyCode varchar(3), WBOrigComplCC varchar(1), WBOrigComplCent varchar(2),
    WBOrigComplYY varchar(2), WBOrigComplMM varchar(2), WBOrigComplDD varchar(2),
    WBTotalDepth varchar(5), WBValidFluidLevel varchar(5), WBCertRevokedCC varchar(2),
    WBCertRevokedYY varchar(2), WBCertRevokedMM varchar(2), WBCertRevokedDD varchar(2),
    WBCertificationDenialCC varchar(2), WBCertificationDenialYY varchar(2),
    WBCertificationDenialMM varchar(2), WBCertificationDenialDD varchar(2),
    WBDenialReasonFlag varchar(1), WBErrorAPIAssigneCode varchar(1),
    WBReferCorrectAPINbr varchar(8), WBDummyAPINumber varchar(8), WBDateDummyReplaced varchar(8),
    WBNewestDrlPmtNbr varchar(6), WBCancelExpireCode varchar(1), Filler varchar(1),
    WBExcept13A varchar(1), WBFreshWaterFlag varchar(1), WBPlugFlag varchar(1),
    WBPreviousAPINbr varchar(8), WBCompletionDataInd varchar(1), WBHistDateSourceFlag varchar(1),
    Filler2 varchar(1), WBEx14B2Count varchar(2), WBDesignationHB1975Flag varchar(1),
    WBDesignationEffecCC varchar(2), WBDesignationEffecYY varchar(2),
    WBDesignationEffecMM varchar(2), WBDesignationRevisedCC varchar(2),
    WBDesignationRevisedYY varchar(2), WBDesignationRevisedMM varchar(2),
    WBDesignationLetterCC varchar(2), WBDesignationLetterYY varchar(2),
    WBDesignationLetterMM varchar(2), WBDesignationLetterDD varchar(2),
    WBCertificationEffectCC varchar(2), WBCertificationEffectYY varchar(2),
    WBCertificationEffectMM varchar(2), WBWaterLandCode varchar(1), WBTotalBondedDepth varchar(6),
    WBOverrideEstPlugCost varchar(7), WBShutInYear varchar(4), WBShutInMonth varchar(2),
    WBOverrideBondedDepth varchar(6), WBSubjTo14B2Flag varchar(1), InsertDate datetime
);

CREATE TABLE WellBoreTechnicalDataFormsFile (
    Status int, API varchar(8), RRCTAPERECORDID varchar(2), WBFILEKEY varchar(8),
    WBFILEDATE varchar(8), FILLER1 varchar(8), WBEXCEPTRULE11 varchar(1),
    WBCEMENTAFFIDAVIT varchar(1), WBG5 varchar(1), WBW12 varchar(1), WBDIRSURVEY varchar(1),
    WBW2G1DATE varchar(8), WBCOMPLCENTURY varchar(2), WBCOMPLYEAR varchar(2),
    WBCOMPLMONTH varchar(2), WBCOMPLDAY varchar(2), WBDRLCOMPLDATE varchar(8),
    WBPLUGBDEPTH1 varchar(5), WBPLUGBDEPTH2 varchar(5), WBWATERINJECTIONNBR varchar(6),
    WBSALTWTRNBR varchar(5), FILLER2 varchar(8), WBREMARKSIND varchar(1), WBELEVATION varchar(4),
    WBELEVATIONCODE varchar(2), WBLOGFILERBA varchar(8), InsertDate datetime
);

CREATE TABLE OldLocationSegment (
    Status int, API varchar(8), RRCTAPERECORDID varchar(2), WBLEASENAME varchar(8),
    WBSECBLKSURVEYLOC varchar(8), FILLER1 varchar(8), WBWELLLOCMILES varchar(2),
    WBWELLLOCDIRECTION varchar(1), WBWELLLOCNEARESTTOWN varchar(1), FILLER2 varchar(1),
    WBDISTFROMSURVEYLINES varchar(8), WBDISTDIRECTNEARWELL varchar(2), InsertDate datetime
);

CREATE TABLE NewLocationSegment (
    Status int, API varchar(8), RRCTAPERECORDID varchar(2), WBLOCCOUNTY varchar(3),
    WBABSTRACT varchar(6), WBSURVEY varchar(55), WBBLOCKNUMBER varchar(10), WBSECTION varchar(8),
    WBALTSECTION varchar(4), WBALTABSTRACT varchar(6), WBFEETFROMSURSECT1 varchar(6),
    WBDIRECFROMSURSECT1 varchar(13), WBFEETFROMSURSECT2 varchar(6), WBDIRECFROMSURSECT2 varchar(13),
    WBWGS84LATITUDE varchar(10), WBWGS84LONGITUDE varchar(10), InsertDate datetime
);

CREATE TABLE WellBoreCompletionInfoSegment (
    Status int, API varchar(8), RRCTapeRecordId varchar(2), WBOilCode varchar(1),
    WBOilDist varchar(2), WBOilLseNbr varchar(5), WBOilWellNbr varchar(6), WBGasCode varchar(1),
    WBGasRrcID varchar(6), WBGasFiller varchar(7), WBGasDist varchar(2), WBGasWellNo varchar(6),
    WBMultiWellRecNbr varchar(1), WBAPISuffix varchar(2), Filler1 varchar(18),
    WBActiveInactiveCode varchar(1), Filler2 varchar(40), WBDwnHoleCommingleCode varchar(1),
    Filler3 varchar(34), WBCreatedFromPIFlag varchar(1), WBRule37Nbr varchar(7), Filler4 varchar(5),
    Filler5 varchar(5), Filler6 varchar(10), Filler7 varchar(4), Filler8 varchar(2),
    WBP15 varchar(1), WBP12 varchar(1), WBPlugDatePointer varchar(8), InsertDate datetime
);
