/*
 * Builds a fixed set of 163 read-only strings when an instance is created. Entries 1 to 160 each
 * join two parts with String.Concat: the setting that GetSetting returns for
 * LicenseKeys.AccessTokenKey, followed by a suffix that ResourceStringDecoder.DecodeString
 * produces from an integer argument. Entries 161 to 163 hold a decoded string alone, with no
 * setting prefix. All work happens in field initializers, in declaration order, each time the
 * class is instantiated. Callers then read the prepared values by field name. No shown member
 * changes those values afterwards.
 */
using System;
using InAppBilling.InAppCore;
using GaldaLia;

/// <summary>
/// Internal, so only code in the same assembly can name it. Nothing here is static, so every new
/// instance repeats all the decoding and setting reads below. Constructing an instance runs every
/// initializer in the order written. The result is a value object whose fields are never reassigned
/// after construction.
/// </summary>
internal class LookupStrings
{
	/// <summary>
	/// Each prefixed entry is evaluated left to right. GetSetting is called first, then
	/// DecodeString with this field's integer, and String.Concat joins the two with nothing in
	/// between. For example, if the setting were "abc" and the decoded part "xyz", the field would
	/// hold "abcxyz". The integer is the only input that differs from one prefixed field to the
	/// next.
	/// </summary>
	internal readonly string LookupText1 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 57915));

	/// <summary>
	/// String.Concat(string, string) treats a null argument as an empty string. If GetSetting
	/// returns null here, the field holds only the decoded suffix, and no exception is thrown by
	/// the join itself.
	/// </summary>
	internal readonly string LookupText2 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 58316));

	/// <summary>
	/// Every prefixed field makes its own GetSetting call, so constructing one instance reads the
	/// setting 160 times. If that setting changed while an instance was being built, two fields of
	/// the same instance could carry different prefixes.
	/// </summary>
	internal readonly string LookupText3 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 59580));

	/// <summary>
	/// Because the field is readonly and filled during construction, it keeps the setting value
	/// read at that moment. A later change to the setting is not seen through an existing instance.
	/// Creating a new instance is the only way, in this class, to get values built from the current
	/// setting.
	/// </summary>
	internal readonly string LookupText4 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 63443));

	/// <summary>
	/// If GetSetting or DecodeString throws for any field, the exception leaves the object creation
	/// expression. The caller gets no instance at all, not one with some fields filled. Fields
	/// declared after the failing one are never evaluated.
	/// </summary>
	internal readonly string LookupText5 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 58638));

	/// <summary>
	/// The names only count up in declaration order and say nothing about content. Any code in the
	/// assembly that reads a field does so by this exact name, so renaming or renumbering one would
	/// require changing every such reference.
	/// </summary>
	internal readonly string LookupText6 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 62970));

	/// <summary>
	/// To add an entry, repeat the same two-part pattern with a new integer for DecodeString. The
	/// new field's value is then fixed by that integer and the current setting, just like its
	/// neighbours.
	/// </summary>
	internal readonly string LookupText7 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 62499));

	internal readonly string LookupText8 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 58007));

	internal readonly string LookupText9 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 58378));

	internal readonly string LookupText10 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 62803));

	internal readonly string LookupText11 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 63412));

	internal readonly string LookupText12 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 59274));

	internal readonly string LookupText13 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 58796));

	internal readonly string LookupText14 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 62567));

	internal readonly string LookupText15 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 61965));

	internal readonly string LookupText16 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 59692));

	/// <summary>
	/// The integer arguments are not in ascending order along the list; for instance, this one is
	/// 60219 while the one before is 59692. A field's position therefore cannot be worked out from
	/// its argument, or the reverse.
	/// </summary>
	internal readonly string LookupText17 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 60219));

	internal readonly string LookupText18 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 63165));

	internal readonly string LookupText19 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 61913));

	internal readonly string LookupText20 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 58540));

	internal readonly string LookupText21 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 62064));

	internal readonly string LookupText22 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 61227));

	internal readonly string LookupText23 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 63727));

	internal readonly string LookupText24 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 58708));

	internal readonly string LookupText25 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 62164));

	internal readonly string LookupText26 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 63668));

	/// <summary>
	/// Across all 163 calls, the first argument passed to DecodeString is the same literal. Only
	/// the integer changes, so the integer alone separates one decoded suffix from another in this
	/// class.
	/// </summary>
	internal readonly string LookupText27 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 62980));

	internal readonly string LookupText28 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 61584));

	internal readonly string LookupText29 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 62002));

	internal readonly string LookupText30 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 57797));

	internal readonly string LookupText31 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 63444));

	internal readonly string LookupText32 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 61731));

	internal readonly string LookupText33 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 61458));

	internal readonly string LookupText34 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 60076));

	internal readonly string LookupText35 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 58519));

	internal readonly string LookupText36 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 62884));

	/// <summary>
	/// The cost of creating an instance grows with the field count: 163 decode calls plus 160
	/// setting reads. Creating instances repeatedly, for example inside a loop, repeats all of that
	/// work. Holding on to one instance avoids it, at the price of keeping the setting value
	/// captured when it was built.
	/// </summary>
	internal readonly string LookupText37 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 61500));

	internal readonly string LookupText38 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 58535));

	internal readonly string LookupText39 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 59543));

	internal readonly string LookupText40 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 57643));

	internal readonly string LookupText41 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 57807));

	internal readonly string LookupText42 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 63001));

	internal readonly string LookupText43 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 57468));

	internal readonly string LookupText44 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 57565));

	internal readonly string LookupText45 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 61450));

	internal readonly string LookupText46 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 58896));

	/// <summary>
	/// Most integers in the list are distinct, but 60273 appears twice: here and in LookupText108.
	/// Both calls also pass the same first argument, so the two fields receive identical inputs.
	/// </summary>
	internal readonly string LookupText47 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 59348));

	internal readonly string LookupText48 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 59410));

	internal readonly string LookupText49 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 60147));

	internal readonly string LookupText50 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 57508));

	internal readonly string LookupText51 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 63665));

	internal readonly string LookupText52 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 60132));

	internal readonly string LookupText53 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 60683));

	internal readonly string LookupText54 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 58851));

	internal readonly string LookupText55 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 63395));

	internal readonly string LookupText56 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 62748));

	/// <summary>
	/// String comparison with == in C# compares contents. Any two fields built from the same
	/// setting read and the same decoded suffix therefore compare equal, even though they are
	/// separate fields.
	/// </summary>
	internal readonly string LookupText57 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 60885));

	internal readonly string LookupText58 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 57396));

	internal readonly string LookupText59 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 60685));

	internal readonly string LookupText60 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 59493));

	internal readonly string LookupText61 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 60128));

	internal readonly string LookupText62 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 61117));

	internal readonly string LookupText63 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 57587));

	internal readonly string LookupText64 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 58927));

	internal readonly string LookupText65 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 63621));

	internal readonly string LookupText66 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 59029));

	/// <summary>
	/// String.Concat adds no separator. Any delimiter between the setting value and the suffix must
	/// already be part of one of the two parts, or the two values run together.
	/// </summary>
	internal readonly string LookupText67 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 62310));

	internal readonly string LookupText68 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 62639));

	internal readonly string LookupText69 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 62761));

	internal readonly string LookupText70 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 58858));

	internal readonly string LookupText71 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 57621));

	internal readonly string LookupText72 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 61414));

	internal readonly string LookupText73 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 60814));

	internal readonly string LookupText74 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 62854));

	internal readonly string LookupText75 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 61423));

	internal readonly string LookupText76 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 60173));

	/// <summary>
	/// No member in this class writes to any field after construction, and strings cannot be
	/// changed in place. Once the constructor has returned, readers on several threads see the same
	/// fixed values.
	/// </summary>
	internal readonly string LookupText77 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 62471));

	internal readonly string LookupText78 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 58722));

	internal readonly string LookupText79 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 59673));

	internal readonly string LookupText80 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 60046));

	internal readonly string LookupText81 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 61624));

	internal readonly string LookupText82 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 58001));

	internal readonly string LookupText83 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 60989));

	internal readonly string LookupText84 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 60201));

	internal readonly string LookupText85 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 62040));

	internal readonly string LookupText86 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 61357));

	/// <summary>
	/// Every prefixed field depends on the setting, while the decoded part depends only on the
	/// integer. Two instances built at different times can therefore differ in the prefix but not
	/// in the choice of integer for a given field.
	/// </summary>
	internal readonly string LookupText87 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 58506));

	internal readonly string LookupText88 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 62171));

	internal readonly string LookupText89 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 60121));

	internal readonly string LookupText90 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 61601));

	internal readonly string LookupText91 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 58107));

	internal readonly string LookupText92 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 62570));

	internal readonly string LookupText93 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 59549));

	internal readonly string LookupText94 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 58037));

	internal readonly string LookupText95 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 60208));

	internal readonly string LookupText96 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 61329));

	/// <summary>
	/// String.Concat returns a string even when both inputs are empty. In that case the field holds
	/// an empty string, not null, because Concat turns nulls into empty parts before joining.
	/// </summary>
	internal readonly string LookupText97 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 63652));

	internal readonly string LookupText98 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 62401));

	internal readonly string LookupText99 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 62070));

	/// <summary>
	/// This call passes the same integer as LookupText108, 60273, and the same first argument.
	/// </summary>
	internal readonly string LookupText100 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 60273));

	internal readonly string LookupText101 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 62378));

	internal readonly string LookupText102 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 58312));

	internal readonly string LookupText103 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 62287));

	internal readonly string LookupText104 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 58496));

	internal readonly string LookupText105 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 58440));

	internal readonly string LookupText106 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 61021));

	internal readonly string LookupText107 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 59646));

	/// <summary>
	/// This call passes exactly the same arguments as LookupText100. It is built by the same two
	/// calls in the same order, but in its own initializer, so GetSetting and DecodeString run
	/// again for it.
	/// </summary>
	internal readonly string LookupText108 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 60273));

	internal readonly string LookupText109 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 60237));

	internal readonly string LookupText110 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 63056));

	internal readonly string LookupText111 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 58808));

	internal readonly string LookupText112 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 62961));

	internal readonly string LookupText113 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 57973));

	internal readonly string LookupText114 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 58106));

	internal readonly string LookupText115 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 62995));

	internal readonly string LookupText116 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 57853));

	/// <summary>
	/// Like every entry from LookupText1 to LookupText160, this one rebuilds its prefix from
	/// scratch rather than reusing a value read by an earlier field. That is why a single instance
	/// reads the setting many times.
	/// </summary>
	internal readonly string LookupText117 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 57874));

	internal readonly string LookupText118 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 61173));

	internal readonly string LookupText119 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 63094));

	internal readonly string LookupText120 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 61854));

	internal readonly string LookupText121 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 58541));

	internal readonly string LookupText122 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 62588));

	internal readonly string LookupText123 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 59982));

	internal readonly string LookupText124 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 59745));

	internal readonly string LookupText125 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 63281));

	internal readonly string LookupText126 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 61412));

	/// <summary>
	/// Reading a value from outside means reading a field of an instance that already exists. No
	/// method in the class takes a number and returns the matching entry, so callers must refer to
	/// the field by name.
	/// </summary>
	internal readonly string LookupText127 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 62668));

	internal readonly string LookupText128 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 63003));

	internal readonly string LookupText129 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 62555));

	internal readonly string LookupText130 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 58600));

	internal readonly string LookupText131 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 59556));

	internal readonly string LookupText132 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 58459));

	internal readonly string LookupText133 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 60257));

	internal readonly string LookupText134 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 62329));

	internal readonly string LookupText135 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 62783));

	internal readonly string LookupText136 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 59653));

	/// <summary>
	/// The integer arguments in this stretch stay within the same broad range as the rest of the
	/// list. No ordering rule links them to field names, so each must be copied exactly when an
	/// entry is moved or duplicated.
	/// </summary>
	internal readonly string LookupText137 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 59301));

	internal readonly string LookupText138 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 61513));

	internal readonly string LookupText139 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 62774));

	internal readonly string LookupText140 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 57550));

	internal readonly string LookupText141 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 61966));

	internal readonly string LookupText142 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 58461));

	internal readonly string LookupText143 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 62707));

	internal readonly string LookupText144 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 62326));

	internal readonly string LookupText145 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 58813));

	internal readonly string LookupText146 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 61217));

	/// <summary>
	/// Adjacent fields have no shared state except the setting each one reads separately.
	/// Reordering prefixed declarations changes only the order of the calls, not which integer each
	/// field uses.
	/// </summary>
	internal readonly string LookupText147 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 57482));

	internal readonly string LookupText148 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 57800));

	internal readonly string LookupText149 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 59292));

	internal readonly string LookupText150 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 63397));

	internal readonly string LookupText151 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 62448));

	internal readonly string LookupText152 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 58082));

	internal readonly string LookupText153 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 57528));

	internal readonly string LookupText154 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 61956));

	internal readonly string LookupText155 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 58368));

	internal readonly string LookupText156 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 61247));

	internal readonly string LookupText157 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 57393));

	internal readonly string LookupText158 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 61582));

	internal readonly string LookupText159 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 63203));

	/// <summary>
	/// This is the last field built with the setting prefix. Every entry after it uses DecodeString
	/// alone.
	/// </summary>
	internal readonly string LookupText160 = String.Concat(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey), ResourceStringDecoder.DecodeString("", 61729));

	/// <summary>
	/// Unlike the entries above, this value skips both GetSetting and String.Concat. It does not
	/// change when the setting changes, and it holds exactly what DecodeString returns for 63578.
	/// </summary>
	internal readonly string LookupText161 = ResourceStringDecoder.DecodeString("", 63578);

	/// <summary>
	/// Like LookupText161 and LookupText163, this value is the bare DecodeString result. It stays
	/// the same whether the setting is empty, null or changed between instances.
	/// </summary>
	internal readonly string LookupText162 = ResourceStringDecoder.DecodeString("", 60654);

	/// <summary>
	/// This is the last initializer. All 163 fields are assigned, in the order written, before any
	/// constructor body would run. Once the object exists, every field holds its final value.
	/// </summary>
	internal readonly string LookupText163 = ResourceStringDecoder.DecodeString("", 60693);
}
