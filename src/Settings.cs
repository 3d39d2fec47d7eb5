/*
 * The game's rule constants and type tables, read from the "Settings" text asset. init reads the
 * constants from the attributes of the <constants> element, then hands each section's entries to
 * its type table: insurance before disasters (a disaster looks its insurance up by name), disasters
 * before weather (a weather looks its disasters up by name), and TIME_FACTOR before the timed
 * actions (their wait times are divided by it).
 */
using System;

public class Settings
{
	public static int MALE = eSexType.male;
	public static int FEMALE = eSexType.female;

	public static int ADULT_MALE_BODY_NUM;
	public static int ADULT_MALE_OUTFIT_NUM;
	public static int ADULT_MALE_HAIR_STYLE_NUM;
	public static int ADULT_MALE_ACCESSORY_NUM;
	public static int ADULT_FEMALE_BODY_NUM;
	public static int ADULT_FEMALE_OUTFIT_NUM;
	public static int ADULT_FEMALE_HAIR_STYLE_NUM;
	public static int ADULT_FEMALE_ACCESSORY_NUM;

	public static int CHILD_MALE_BODY_NUM;
	public static int CHILD_MALE_OUTFIT_NUM;
	public static int CHILD_MALE_HAIR_STYLE_NUM;
	public static int CHILD_MALE_ACCESSORY_NUM;
	public static int CHILD_FEMALE_BODY_NUM;
	public static int CHILD_FEMALE_OUTFIT_NUM;
	public static int CHILD_FEMALE_HAIR_STYLE_NUM;
	public static int CHILD_FEMALE_ACCESSORY_NUM;

	public static int CAREER_NUM;
	public static int MAX_ITEM_COUNT;
	// Intervals are in milliseconds.
	public static int MIN_DISASTER_INTERVAL;
	public static int MAX_DISASTER_INTERVAL;
	public static int MIN_CUSTOMER_INTERVAL;
	public static int MAX_CUSTOMER_INTERVAL;
	// Timed-action wait times are divided by this (2 makes them run twice as fast).
	public static float TIME_FACTOR = 1f;
	public static bool DRIVING_FEATURE_ENABLED;
	// Where the newspaper reads its RSS feed (a path under Resources/ or a file:// address).
	public static string NEWS_FEED_URL;

	public static void init(XMLNode settingsXml)
	{
		XPath path = new XPath();
		XMLNode constants = path.parse(settingsXml, "constants")[0];

		MALE = Convert.ToInt32(constants.attributes["MALE"]);
		FEMALE = Convert.ToInt32(constants.attributes["FEMALE"]);

		ADULT_MALE_BODY_NUM = Convert.ToInt32(constants.attributes["ADULT_MALE_BODY_NUM"]);
		ADULT_MALE_OUTFIT_NUM = Convert.ToInt32(constants.attributes["ADULT_MALE_OUTFIT_NUM"]);
		ADULT_MALE_HAIR_STYLE_NUM = Convert.ToInt32(constants.attributes["ADULT_MALE_HAIR_STYLE_NUM"]);
		ADULT_MALE_ACCESSORY_NUM = Convert.ToInt32(constants.attributes["ADULT_MALE_ACCESSORY_NUM"]);
		ADULT_FEMALE_BODY_NUM = Convert.ToInt32(constants.attributes["ADULT_FEMALE_BODY_NUM"]);
		ADULT_FEMALE_OUTFIT_NUM = Convert.ToInt32(constants.attributes["ADULT_FEMALE_OUTFIT_NUM"]);
		ADULT_FEMALE_HAIR_STYLE_NUM = Convert.ToInt32(constants.attributes["ADULT_FEMALE_HAIR_STYLE_NUM"]);
		ADULT_FEMALE_ACCESSORY_NUM = Convert.ToInt32(constants.attributes["ADULT_FEMALE_ACCESSORY_NUM"]);

		CHILD_MALE_BODY_NUM = Convert.ToInt32(constants.attributes["CHILD_MALE_BODY_NUM"]);
		CHILD_MALE_OUTFIT_NUM = Convert.ToInt32(constants.attributes["CHILD_MALE_OUTFIT_NUM"]);
		CHILD_MALE_HAIR_STYLE_NUM = Convert.ToInt32(constants.attributes["CHILD_MALE_HAIR_STYLE_NUM"]);
		CHILD_MALE_ACCESSORY_NUM = Convert.ToInt32(constants.attributes["CHILD_MALE_ACCESSORY_NUM"]);
		CHILD_FEMALE_BODY_NUM = Convert.ToInt32(constants.attributes["CHILD_FEMALE_BODY_NUM"]);
		CHILD_FEMALE_OUTFIT_NUM = Convert.ToInt32(constants.attributes["CHILD_FEMALE_OUTFIT_NUM"]);
		CHILD_FEMALE_HAIR_STYLE_NUM = Convert.ToInt32(constants.attributes["CHILD_FEMALE_HAIR_STYLE_NUM"]);
		CHILD_FEMALE_ACCESSORY_NUM = Convert.ToInt32(constants.attributes["CHILD_FEMALE_ACCESSORY_NUM"]);

		CAREER_NUM = Convert.ToInt32(constants.attributes["CAREER_NUM"]);
		MAX_ITEM_COUNT = Convert.ToInt32(constants.attributes["MAX_ITEM_COUNT"]);
		MIN_DISASTER_INTERVAL = Convert.ToInt32(constants.attributes["MIN_DISASTER_INTERVAL"]);
		MAX_DISASTER_INTERVAL = Convert.ToInt32(constants.attributes["MAX_DISASTER_INTERVAL"]);
		MIN_CUSTOMER_INTERVAL = Convert.ToInt32(constants.attributes["MIN_CUSTOMER_INTERVAL"]);
		MAX_CUSTOMER_INTERVAL = Convert.ToInt32(constants.attributes["MAX_CUSTOMER_INTERVAL"]);
		TIME_FACTOR = Convert.ToSingle(constants.attributes["TIME_FACTOR"]);
		DRIVING_FEATURE_ENABLED = Convert.ToBoolean(constants.attributes["DRIVING_FEATURE_ENABLED"]);
		NEWS_FEED_URL = constants.attributes["NEWS_FEED_URL"];

		InsuranceType.initFromXML(path.parse(settingsXml, "insurances/insurance"));
		DisasterType.initFromXML(path.parse(settingsXml, "disasters/disaster"));
		WeatherType.initFromXML(path.parse(settingsXml, "weathers/weather"));
		TimedActionType.initFromXML(path.parse(settingsXml, "timedActions/timedAction"));
		ActionBonusType.initFromXML(path.parse(settingsXml, "actionBonuses/actionBonus"));
		PositiveEventType.initFromXML(path.parse(settingsXml, "positiveEvents/positiveEvent"));
		PlantSeedType.initFromXML(path.parse(settingsXml, "plantSeeds/plantSeed"));
		DrivingDestinationType.initFromXML(path.parse(settingsXml, "drivingDestinations/drivingDestination"));
	}
}
