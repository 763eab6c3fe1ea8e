using System;

namespace PFRandomDataProcessor {
  /// <summary>
  /// Specifies the various types of Random Data Sources available, which defines the format of the output
  /// random data.
  /// </summary>
  public enum enRandomDataType {
    /// <summary>
    /// Random Data Type has not been specified.
    /// </summary>
    NotSpecified = 0,

    /// <summary>
    /// This Enum value specifies that random names and locations will be produced by the
    /// random data processor.
    /// </summary>
    RandomNamesAndLocations = 1,

    /// <summary>
    /// This Enum value specifies that random numbers will be produced by the
    /// random data processor.
    /// </summary>
    RandomNumbers = 2,

    /// <summary>
    /// This Enum value specifies that random words will be produced by the
    /// random data processor.
    /// </summary>
    RandomWords = 3,

    /// <summary>
    /// This Enum value specifies that random dates and times will be produced by the
    /// random data processor.
    /// </summary>
    RandomDatesAndTimes = 4,

    /// <summary>
    /// This Enum value specifies that random boolean values will be produced by the
    /// random data processor.
    /// </summary>
    RandomBooleans = 5,

    /// <summary>
    /// This Enum value specifies that random values within a custom range of values
    /// specified by the calling process will be produced by the random data processor.
    /// </summary>
    CustomRandomValues = 6,

    /// <summary>
    /// This Enum value specifies that a random string will be produced by the
    /// random data processor.
    /// </summary>
    RandomStrings = 7,

    /// <summary>
    /// This Enum value specifies that random bytes will be produced by the
    /// random data processor.
    /// </summary>
    RandomBytes = 8,

    /// <summary>
    /// This Enum value specifies that random data elements will be produced by the
    /// random data processor.
    /// </summary>
    RandomDataElements = 9,
  }

  /// <summary>
  /// Contains an enumerated list of names available for the random data source.
  /// </summary>
  public enum enRandomNameField {
    /// <summary>
    /// Random data type has not been specified.
    /// </summary>
    NotSpecified = 0,

    /// <summary>
    /// Specifies that the random data type will be a US person's name or business name.
    /// The random numeric index value for this indicates the location within the 
    /// in-memory 1-dimensional array containing name type values (Person or Business).
    /// </summary>
    NameType = 1,

    /// <summary>
    /// Specifies that the random data type will be a country name.  The random numeric 
    /// index value for this indicates the location within the 
    /// in-memory 1-dimensional array containing country names.
    /// </summary>
    Country = 2,

    /// <summary>
    /// Specifies that the random data type will be a people's first name.  The 
    /// random numeric index value for this indicates the location within the 
    /// in-memory 1-dimensional array containing first names.
    /// </summary>
    FirstName = 3,

    /// <summary>
    /// Specifies that the random data type will be a people's middle initial.  The 
    /// random numeric index value for this indicates the location within the 
    /// in-memory 1-dimensional array containing middle initials.
    /// </summary>
    MiddleInitial = 4,

    /// <summary>
    /// Specifies that the random data type will be a people's last name.  The 
    /// random numeric index value for this indicates the location within the 
    /// in-memory 1-dimensional array containing last names.
    /// </summary>
    LastName = 5,

    /// <summary>
    /// Specifies that the random data type will be a person's gender.  The 
    /// random numeric index value for this indicates the location within the 
    /// in-memory 1-dimensional array containing gender values (Male, Female).
    /// </summary>
    Gender = 6,

    /// <summary>
    /// Specifies that the random data type will be a person's birthdate.  The 
    /// random numeric index value for this indicates the location within the 
    /// in-memory 1-dimensional array containing birthdates.
    /// </summary>
    BirthDate = 7,

    /// <summary>
    /// Specifies that the random data type will be a person's street address line 1 value.  The 
    /// random numeric index value for this indicates the location within the 
    /// in-memory 1-dimensional array containing street address line 1 values.
    /// </summary>
    AddressLine1 = 8,

    /// <summary>
    /// Specifies that the random data type will be a person's street address line 2 value. The 
    /// random numeric index value for this indicates the location within the 
    /// in-memory 1-dimensional array containing street address line 2 values.
    /// </summary>
    AddressLine2 = 9,

    /// <summary>
    /// Specifies that the random data type will be a person's city/locality name value. The 
    /// random numeric index value for this indicates the location within the 
    /// in-memory 1-dimensional array containing city name values.
    /// </summary>
    City = 10,

    /// <summary>
    /// Specifies that the random data type will be a person's neighborhood name value. The 
    /// random numeric index value for this indicates the location within the 
    /// in-memory 1-dimensional array containing neighborhood name values.
    /// </summary>
    Neighborhood = 11,

    /// <summary>
    /// Specifies that the random data type will be a person's state/province/county 
    /// value. The random numeric index value for this indicates the location within the 
    /// in-memory 1-dimensional array containing state/province/county values.
    /// </summary>
    StateProvince = 12,


    /// <summary>
    /// Specifies that the random data type will be a person's zip/postal code value. The 
    /// random numeric index value for this indicates the location within the 
    /// in-memory 1-dimensional array containing zip/postal code values.
    /// </summary>
    ZipPostalCode = 13,

    /// <summary>
    /// Specifies that the random data type will be a person's state/province full name value. The 
    /// random numeric index value for this indicates the location within the 
    /// in-memory 1-dimensional array containing state/province full name values. The 
    /// state/province name corresponds to the State/Province Abbreviation value contained 
    /// in the StateProvince field.
    /// </summary>
    StateProvinceName = 14,

    /// <summary>
    /// Specifies that the random data type will be a person's region name. A region corresponds to a range
    /// of SICs (Std. Industry Codes) which identify a range of SIC sectors. Region values contained within
    /// the 1-dimensional array correspond to a numeric index value corresponding to an assigned SIC sector.  
    /// Region in this context can be used to designate the North American Industry Classification System 
    /// (NAICS) sector.  The random numeric index value for this indicates the location within the 
    /// in-memory 1-dimensional array containing sector/Region values.
    /// </summary>
    RegionName = 15,

    /// <summary>
    /// Specifies that the random data type will be a person's sub-region/business segment name. A sub-region 
    /// corresponds to a range of SICs (Std. Industry Codes) which identify a range of SIC segment. Sub-region 
    /// values contained within the 1-dimensional array correspond to a numeric index value corresponding to an 
    /// assigned SIC segment.  Sub-region in this context can be defined as the North American Industry 
    /// Classification System (NAICS) segment.  The random numeric index value for this indicates the location 
    /// within the in-memory 1-dimensional array containing segment/Sub-Region values.
    /// </summary>
    SubRegionName = 16,

    /// <summary>
    /// Specifies that the random data type will be areacode values.  An area code is a region defining an 
    /// assigned telephone number area.  The random numeric index value for this indicates the location within the 
    /// in-memory 1-dimensional array containing areacode values.
    /// </summary>
    AreaCode = 17,


    /// <summary>
    /// Specifies that the random data type will be telephone number values.  A telephone number is
    /// an assigned sequence of intergers associated with a specific telephone line.  A telephone
    /// number is comprised of a 3-digit AreaCode, 3-digit Exchange and 4-digit PhoneNumber.  The random numeric 
    /// index value for each Area Code, Exchange and PhoneNumber indicates the location within the 
    /// in-memory 1-dimensional array containing AreaCode, Exchange and PhoneNumber values, respectively.  If
    /// the object containing this data source is returning Name and Telephone Number data, RandomDataNamesDataFile
    /// does not check for duplicate sequences of the three values.  It is possible to have duplicates of the
    /// same exact telephone number returned more than once within a data sequence.
    /// </summary>
    TelephoneNumber = 18,

    /// <summary>
    /// Specifies that the random data type will be email address values.  An email address is
    /// an assigned string structured as firstname@lastname.domain where the domain is an assigned domain
    /// company name.   The random numeric index value for each FirstName, LastName and EmailDomain indicates 
    /// the location within the in-memory 1-dimensional array containing FirstName, LastName and EmailDomain 
    /// values, respectively.  If the object containing this data source is returning Name and Email Address 
    /// data, RandomDataNamesDataFile does not check for duplicate sequences of the three values.  It is 
    /// possible to have duplicates of the same exact email address returned more than once within a data 
    /// sequence.
    /// </summary>
    EmailAddress = 19,

    /// <summary>
    /// Specifies that the random data type will be a person's national identification number value.  The 
    /// random numeric index value for this indicates the location within the 
    /// in-memory 1-dimensional array containing national identification numbers.
    /// </summary>
    NationalId = 20,

    /// <summary>
    /// Specifies that the random data type will be a country's code value.  The random numeric 
    /// index value for this indicates the location within the 
    /// in-memory 1-dimensional array containing country code values.
    /// </summary>
    CountryCode = 21,

  }

  /// <summary>
  /// Each name has a corresponding Name Type (Business or Person) that defines the type of
  /// person/business name represented by the data source.
  /// </summary>
  public enum enNameType {
    /// <summary>
    /// The name type has not been specified.
    /// </summary>
    NotSpecified = 0,

    /// <summary>
    /// The name type is a business name.
    /// </summary>
    Business = 1,

    /// <summary>
    /// The name type is a person name.
    /// </summary>
    Person = 2,

  }

  /// <summary>
  /// Each name has a corresponding gender (Male or Female) that defines the person's gender
  /// associated with the name represented by the data source.
  /// </summary>
  public enum enGender {
    /// <summary>
    /// The gender has not been specified.
    /// </summary>
    NotSpecified = 0,

    /// <summary>
    /// The person's gender associated with the name is male.
    /// </summary>
    Male = 1,

    /// <summary>
    /// The person's gender associated with the name is female.
    /// </summary>
    Female = 2

  }

  /// <summary>
  /// Name language identifies the source data files corresponding to the 
  /// name language requested.
  /// </summary>
  public enum enNameLanguage {
    /// <summary>
    /// Name language has not been specified, which defaults to US English.
    /// </summary>
    NotSpecified = 0,

    /// <summary>
    /// Name language is United States English.
    /// </summary>
    US = 1,

    /// <summary>
    /// Name language is United Kingdom English.
    /// </summary>
    English = 2,

    /// <summary>
    /// Name language is France French.
    /// </summary>
    French = 3,

    /// <summary>
    /// Name language is Spanish.
    /// </summary>
    Spanish = 4,
  }

  /// <summary>
  /// Street Name language identifies the source data files corresponding to the 
  /// name language requested.
  /// </summary>
  public enum enStreetNameLanguage {
    /// <summary>
    /// Street Name language has not been specified, which defaults to US English.
    /// </summary>
    NotSpecified = 0,

    /// <summary>
    /// Street Name language is United States English.
    /// </summary>
    US = 1,

    /// <summary>
    /// Street Name language is United Kingdom English.
    /// </summary>
    English = 2,

    /// <summary>
    /// Street Name language is France French.
    /// </summary>
    French = 3,

    /// <summary>
    /// Street Name language is Spanish.
    /// </summary>
    Spanish = 4,

    /// <summary>
    /// Street Name language is Puerto Rican Spanish.
    /// </summary>
    PuertoRico = 5,
  }

  /// <summary>
  /// Contains an enumerated list of available countries.
  /// </summary>
  public enum enCountry {
    /// <summary>
    /// The country has not been specified.
    /// </summary>
    NotSpecified = 0,

    /// <summary>
    /// Canada
    /// </summary>
    Canada = 1,

    /// <summary>
    /// Mexico
    /// </summary>
    Mexico = 2,

    /// <summary>
    /// United States
    /// </summary>
    UnitedStates = 3,
  }

  /// <summary>
  /// Contains an enumerated list of available random data source specificiation options.
  /// </summary>
  public enum enCountryRandomDataSpecification {
    /// <summary>
    /// Random data source specification has not been specified.
    /// </summary>
    NotSpecified = 0,

    /// <summary>
    /// Specifies that the random data element is country name.
    /// </summary>
    Country = 1,

    /// <summary>
    /// Specifies that the random data element is Person/Business name.
    /// </summary>
    Name = 2,

    /// <summary>
    /// Specifies that the random data neme element is gender.
    /// </summary>
    Gender = 3,

    /// <summary>
    /// Specifies that the random data element is age group (generation).
    /// </summary>
    AgeGroup = 4,

    /// <summary>
    /// Specifies that the random data element is address line.
    /// </summary>
    AddressLine = 5,

    /// <summary>
    /// Specifies that the random data element is state/province region.
    /// </summary>
    Region = 6,

    /// <summary>
    /// Specifies that the random data element is county/sub region.
    /// </summary>
    SubRegion = 7,

    /// <summary>
    /// Specifies that the random data element is state/province.
    /// </summary>
    StateProvince = 8,

    /// <summary>
    /// Specifies that the random data element is metropolitan area/telephone area code.
    /// </summary>
    Msa_AreaCode = 9,

    /// <summary>
    /// Specifies that the random data element is a large city.
    /// </summary>
    Cmsa_LargeCity = 10,
  }


}
