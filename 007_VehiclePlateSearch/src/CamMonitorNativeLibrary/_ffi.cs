/*
 * Delegate types describing native message functions, each taking a message handle passed as a
 * 64-bit long. Most functions come in pairs: the A form marshals text as an ANSI BSTR and the W
 * form as a null-terminated UTF-16 LPWStr, so a caller must pair a function pointer with the
 * delegate of the matching encoding. Getters have a _Safe suffix and write into a caller-supplied
 * StringBuilder, bounded by a stringSize argument. Setters and parsers pass plain strings in. Most
 * delegates return an int, while Clone, CoreEvent2React and both CreateMessage forms return a
 * long, the same type used for the handle.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace CamMonitorNativeLibrary;

/// <summary>
/// AddRef and DecRef take only the handle and return an int, with no text marshaling.
/// </summary>
public delegate int msg4c_AddRef_Func(long msg);

public delegate long msg4c_Clone_Func(long msg);

public delegate int msg4c_CopyFrom_Func(long msg, IntPtr ptr);

public delegate long msg4c_CoreEvent2React_Func(long msg);

/// <summary>
/// Builds a message from an int object type and three ANSI strings, returning a long handle that
/// the other delegates accept as msg.
/// </summary>
public delegate long msg4c_CreateMessageA_Func(
    int objectType,
    [MarshalAs(UnmanagedType.AnsiBStr)] string sourceType,
    [MarshalAs(UnmanagedType.AnsiBStr)] string sourceId,
    [MarshalAs(UnmanagedType.AnsiBStr)] string action);

/// <summary>
/// Same inputs as the A form, but the three strings cross as UTF-16 pointers.
/// </summary>
public delegate long msg4c_CreateMessageW_Func(
    int objectType,
    [MarshalAs(UnmanagedType.LPWStr)] string sourceType,
    [MarshalAs(UnmanagedType.LPWStr)] string sourceId,
    [MarshalAs(UnmanagedType.LPWStr)] string action);

public delegate int msg4c_DecRef_Func(long msg);

/// <summary>
/// Output pattern shared by every _Safe getter: stringSize states the room available in retValue,
/// so the StringBuilder needs that capacity before the call.
/// </summary>
public delegate int msg4c_GetAction_SafeA_Func(
    long msg, [MarshalAs(UnmanagedType.AnsiBStr)] StringBuilder retValue,
    uint stringSize);

public delegate int msg4c_GetAction_SafeW_Func(
    long msg,
    [MarshalAs(UnmanagedType.LPWStr)] StringBuilder retValue,
    uint stringSize);

/// <summary>
/// Looks up a single named parameter; the name goes in as a string, and the value comes back
/// through the bounded StringBuilder buffer.
/// </summary>
public delegate int msg4c_GetParam_SafeA_Func(long msg,
    [MarshalAs(UnmanagedType.AnsiBStr)] string param,
    [MarshalAs(UnmanagedType.AnsiBStr)] StringBuilder retValue, uint stringSize);

public delegate int msg4c_GetParam_SafeW_Func(long msg,
    [MarshalAs(UnmanagedType.LPWStr)] string param,
    [MarshalAs(UnmanagedType.LPWStr)] StringBuilder retValue, uint stringSize);

public delegate int msg4c_GetSourceId_SafeA_Func(long msg,
    [MarshalAs(UnmanagedType.AnsiBStr)] StringBuilder retValue, uint stringSize);

public delegate int msg4c_GetSourceId_SafeW_Func(
    long msg,
    [MarshalAs(UnmanagedType.LPWStr)] StringBuilder retValue,
    uint stringSize);

public delegate int msg4c_GetSourceType_SafeA_Func(
    long msg, [MarshalAs(UnmanagedType.AnsiBStr)] StringBuilder retValue,
    uint stringSize);

public delegate int msg4c_GetSourceType_SafeW_Func(
    long msg,
    [MarshalAs(UnmanagedType.LPWStr)] StringBuilder retValue,
    uint stringSize);

/// <summary>
/// Takes a raw IntPtr instead of a marshaled string, so the caller manages whatever memory it
/// points to; CopyFrom has the same shape.
/// </summary>
public delegate int msg4c_GetUnsafePtr_Func(long msg, IntPtr ptr);

/// <summary>
/// Serializes a message using two caller-chosen delimiter strings, writing the result into the
/// bounded buffer.
/// </summary>
public delegate int msg4c_MsgToDelimetedString_SafeA_Func(long msg,
    [MarshalAs(UnmanagedType.AnsiBStr)] string delimeter1,
    [MarshalAs(UnmanagedType.AnsiBStr)] string delimeter2,
    [MarshalAs(UnmanagedType.AnsiBStr)] StringBuilder retValue,
    uint stringSize);

public delegate int msg4c_MsgToDelimetedString_SafeW_Func(long msg,
    [MarshalAs(UnmanagedType.LPWStr)] string delimeter1,
    [MarshalAs(UnmanagedType.LPWStr)] string delimeter2,
    [MarshalAs(UnmanagedType.LPWStr)] StringBuilder retValue,
    uint stringSize);

public delegate int msg4c_MsgToString_SafeA_Func(
    long msg, [MarshalAs(UnmanagedType.AnsiBStr)] StringBuilder retValue,
    uint stringSize);

public delegate int msg4c_MsgToString_SafeW_Func(
    long msg,
    [MarshalAs(UnmanagedType.LPWStr)] StringBuilder retValue,
    uint stringSize);

public delegate int msg4c_ParamsToString_SafeA_Func(
    long msg, [MarshalAs(UnmanagedType.AnsiBStr)] StringBuilder retValue,
    uint stringSize);

public delegate int msg4c_ParamsToString_SafeW_Func(
    long msg,
    [MarshalAs(UnmanagedType.LPWStr)] StringBuilder retValue,
    uint stringSize);

public delegate int msg4c_SetActionA_Func(
    long msg,
    [MarshalAs(UnmanagedType.AnsiBStr)] string value);

public delegate int msg4c_SetActionW_Func(long msg,
    [MarshalAs(UnmanagedType.LPWStr)] string value);

/// <summary>
/// The setters pass text into the message and return only an int; SetParam takes a parameter name
/// and its value.
/// </summary>
public delegate int msg4c_SetParamA_Func(
    long msg, [MarshalAs(UnmanagedType.AnsiBStr)] string param,
    [MarshalAs(UnmanagedType.AnsiBStr)] string value);

public delegate int msg4c_SetParamW_Func(
    long msg, [MarshalAs(UnmanagedType.LPWStr)] string param,
    [MarshalAs(UnmanagedType.LPWStr)] string value);

public delegate int msg4c_SetSourceIdA_Func(
    long msg,
    [MarshalAs(UnmanagedType.AnsiBStr)] string value);

public delegate int msg4c_SetSourceIdW_Func(
    long msg,
    [MarshalAs(UnmanagedType.LPWStr)] string value);

public delegate int msg4c_SetSourceTypeA_Func(
    long msg,
    [MarshalAs(UnmanagedType.AnsiBStr)] string value);

public delegate int msg4c_SetSourceTypeW_Func(
    long msg,
    [MarshalAs(UnmanagedType.LPWStr)] string value);

/// <summary>
/// StringToMsg and StringToParams are the input counterparts of the ToString getters, taking the
/// whole text as one string.
/// </summary>
public delegate int msg4c_StringToMsgA_Func(
    long msg,
    [MarshalAs(UnmanagedType.AnsiBStr)] string str);

public delegate int msg4c_StringToMsgW_Func(
    long msg,
    [MarshalAs(UnmanagedType.LPWStr)] string str);

public delegate int msg4c_StringToParamsA_Func(
    long msg,
    [MarshalAs(UnmanagedType.AnsiBStr)] string str);

public delegate int msg4c_StringToParamsW_Func(
    long msg,
    [MarshalAs(UnmanagedType.LPWStr)] string str);
