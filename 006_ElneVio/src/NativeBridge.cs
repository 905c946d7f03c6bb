/*
 * Makes a set of native functions callable from managed code through typed delegates that are
 * bound by name the first time they are needed. Each Call wrapper reads its function name from
 * ResourceStrings and asks GetFunctionDelegate for a delegate. It casts that delegate to the type
 * RegisterBindings paired with the same name, then invokes it between two log lines.
 * GetFunctionDelegate goes through BindFromModule, which picks the 32 or 64 set of loaders from
 * ProductInfo.dpp(). ProductInfo.dpq() then decides between loading an ni instance and loading a
 * module whose looked-up pointer is stored in the ValueBinding. The loaded state lives in static
 * fields that are filled lazily and shared by every caller.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

#pragma warning disable 0612, 0618

/// <summary>
/// Static holder for the loaders, the name-to-type table and the wrappers. No wrapper keeps the
/// delegate it receives, so every call repeats the list scan in FindBinding and asks for a fresh
/// delegate. The native side sees each argument exactly as the matching nested delegate type
/// declares it.
/// </summary>
static class NativeBridge
{
    /// <summary>
    /// Pointer returned by vs.gmo, kept after the first load. A null value means either that
    /// nothing has been loaded yet or that the load produced null, and LoadModule32 tries again in
    /// both cases.
    /// </summary>
    private static unsafe vs.vx* module32 = null;
    /// <summary>
    /// Pointer returned by rj.egm, cached the same way as module32 and tried again by LoadModule64
    /// while it is still null.
    /// </summary>
    private static unsafe rj.ro* module64 = null;
    /// <summary>
    /// ni instance built by LoadLibrary32. It is created at most once, because the loader only
    /// constructs a new one while this field is null.
    /// </summary>
    private static ni library32 = null;
    /// <summary>
    /// ni instance built by LoadLibrary64, with the same create-once rule as library32.
    /// </summary>
    private static ni library64 = null;
    /// <summary>
    /// Whichever ni instance LoadLibrary32 or LoadLibrary64 created most recently.
    /// GetFunctionDelegate resolves through this field on the dpq path, so the loader must run
    /// before that lookup, which BindFromModule does. If both loaders have run, the later one wins.
    /// </summary>
    private static ni activeLibrary = null;
    /// <summary>
    /// Name and delegate-type pairs, each with a slot for a resolved pointer. The list starts
    /// empty, FindBinding fills it the first time, and later lookups scan it from the start.
    /// </summary>
    private static List<ValueBinding> bindings = new List<ValueBinding>();
    /// <summary>
    /// Starts with a single entry that maps the name read from ResourceStrings at -1509010457 to
    /// the Initialize delegate type. That is the same pair RegisterBindings adds first to bindings.
    /// </summary>
    internal static Dictionary<string, Type> TypeByName = new Dictionary<string, Type>() { { ResourceStrings.GetString(-1509010457), typeof(NativeBridge.Initialize) } };
    /// <summary>
    /// Returns the cached module pointer and loads it only while module32 is null. The bytes come
    /// from a file whose path is read from ResourceStrings when ProductInfo.dpt() is true, and from
    /// ButtonImages.emm() otherwise. The condition is checked again on every attempt until a load
    /// succeeds.
    /// </summary>
    private unsafe static vs.vx* LoadModule32()
    {
        if (module32 == null)
        {
            // Marks the start of a load attempt, so a failure inside the branch below can be told
            // apart in the log from a load that was never tried.
            Logger.GetLogger().WriteDebugLog(ResourceStrings.GetString(-1509012463), LogLevel.INFO);
            if (ProductInfo.dpt())
            {
                // File.ReadAllBytes reads the whole file into memory. A missing or unreadable file
                // throws before vs.gmo runs, which leaves module32 null and skips the closing log
                // line.
                module32 = vs.gmo(System.IO.File.ReadAllBytes(ResourceStrings.GetString(-1509010590)));
            }
            else
            {
                module32 = vs.gmo(ButtonImages.emm());
            }
            // Appends the result of the null test, so the message ends in "True" when vs.gmo
            // produced no module and "False" when it did.
            Logger.GetLogger().WriteDebugLog(ResourceStrings.GetString(-1509012435) + (module32 == null).ToString(), LogLevel.INFO);
        }
        return module32;
    }
    /// <summary>
    /// Counterpart of LoadModule32 for the 64 set: rj.egm instead of vs.gmo, and ButtonImages.emn()
    /// instead of emm(). With dpt() true, both loaders read the same path, -1509010590, so the file
    /// branch feeds the same bytes to either loader.
    /// </summary>
    private unsafe static rj.ro* LoadModule64()
    {
        if (module64 == null)
        {
            Logger.GetLogger().WriteDebugLog(ResourceStrings.GetString(-1509012355), LogLevel.INFO);
            if (ProductInfo.dpt())
            {
                // Same file as LoadModule32 reads on its file branch, passed to rj.egm.
                module64 = rj.egm(System.IO.File.ReadAllBytes(ResourceStrings.GetString(-1509010590)));
            }
            else
            {
                module64 = rj.egm(ButtonImages.emn());
            }
            // Ends in "True" or "False" in the same way as the 32 log line, reflecting whether
            // module64 is still null.
            Logger.GetLogger().WriteDebugLog(ResourceStrings.GetString(-1509012343) + (module64 == null).ToString(), LogLevel.INFO);
        }
        return module64;
    }
    /// <summary>
    /// Builds the ni instance once from the same two byte sources as LoadModule32. Unlike the
    /// module loaders, it also records the new instance as activeLibrary.
    /// </summary>
    private static ni LoadLibrary32()
    {
        if (library32 == null)
        {
            Logger.GetLogger().WriteDebugLog(ResourceStrings.GetString(-1509012263), LogLevel.INFO);
            if (ProductInfo.dpt())
            {
                // The ni constructor receives the whole file content, so a read failure throws
                // here and library32 stays null for the next attempt.
                library32 = new ni(System.IO.File.ReadAllBytes(ResourceStrings.GetString(-1509010590)));
            }
            else
            {
                library32 = new ni(ButtonImages.emm());
            }
            // Because new either returns an object or throws, this null test always logs "False".
            // A failing constructor instead shows up as an exception that skips this line.
            Logger.GetLogger().WriteDebugLog(ResourceStrings.GetString(-1509012207) + (library32 == null).ToString(), LogLevel.INFO);
            // Points activeLibrary at the new instance, which is what GetFunctionDelegate uses on
            // the dpq path. This runs only when an instance was just created, so a later call that
            // finds library32 already set leaves activeLibrary unchanged.
            activeLibrary = library32;
        }
        return library32;
    }
    /// <summary>
    /// Counterpart of LoadLibrary32 that uses ButtonImages.emn() for the non-file branch and stores
    /// into library64.
    /// </summary>
    private static ni LoadLibrary64()
    {
        if (library64 == null)
        {
            Logger.GetLogger().WriteDebugLog(ResourceStrings.GetString(-1509012179), LogLevel.INFO);
            if (ProductInfo.dpt())
            {
                // Reads the same path as every other file branch in this class.
                library64 = new ni(System.IO.File.ReadAllBytes(ResourceStrings.GetString(-1509010590)));
            }
            else
            {
                library64 = new ni(ButtonImages.emn());
            }
            Logger.GetLogger().WriteDebugLog(ResourceStrings.GetString(-1509012123) + (library64 == null).ToString(), LogLevel.INFO);
            // Makes the 64 instance the one GetFunctionDelegate resolves through, replacing
            // library32 if that one was loaded earlier.
            activeLibrary = library64;
        }
        return library64;
    }
    /// <summary>
    /// Copies text into newly allocated unmanaged memory as UTF-16 with a two-byte terminator, so
    /// "Ab" takes 6 bytes. A null text gives a null pointer. The caller owns the buffer and must
    /// release it with Marshal.FreeHGlobal, as BindFromModule does straight after each lookup.
    /// </summary>
    private unsafe static byte* ToUnicodePointer(string text)
    {
        return (byte*)(void*)Marshal.StringToHGlobalUni(text);
    }
    /// <summary>
    /// Fills bindings with every known function name paired with the delegate type used to call it.
    /// FindBinding calls this only when the list is empty. The type stored for a name must be the
    /// very type the matching wrapper casts to, or that cast throws InvalidCastException. A second
    /// run would add duplicates, and FindBinding would still return the first match.
    /// </summary>
    private static void RegisterBindings()
    {
        // Same name and type as the single seeded entry in TypeByName.
        bindings.Add(new ValueBinding(ResourceStrings.GetString(-1509010457), typeof(NativeBridge.Initialize)));
        bindings.Add(new ValueBinding(ResourceStrings.GetString(-1509012047), typeof(NativeBridge.Start)));
        bindings.Add(new ValueBinding(ResourceStrings.GetString(-1509012052), typeof(NativeBridge.CreateNamedHandle)));
        bindings.Add(new ValueBinding(ResourceStrings.GetString(-1509012025), typeof(NativeBridge.FreeResource)));
        bindings.Add(new ValueBinding(ResourceStrings.GetString(-1509011976), typeof(NativeBridge.GetIntResult)));
        bindings.Add(new ValueBinding(ResourceStrings.GetString(-1509011952), typeof(NativeBridge.GetUintResult)));
        bindings.Add(new ValueBinding(ResourceStrings.GetString(-1509011915), typeof(NativeBridge.OpenHandlePair)));
        bindings.Add(new ValueBinding(ResourceStrings.GetString(-1509011885), typeof(NativeBridge.SetIntUint)));
        bindings.Add(new ValueBinding(ResourceStrings.GetString(-1509011847), typeof(NativeBridge.SetByteValue)));
        bindings.Add(new ValueBinding(ResourceStrings.GetString(-1509011833), typeof(NativeBridge.DisposeHandle)));
        bindings.Add(new ValueBinding(ResourceStrings.GetString(-1509011803), typeof(NativeBridge.CloseHandle)));
        bindings.Add(new ValueBinding(ResourceStrings.GetString(-1509011771), typeof(NativeBridge.FreeSurface)));
        bindings.Add(new ValueBinding(ResourceStrings.GetString(-1509011741), typeof(NativeBridge.SetInfo)));
        bindings.Add(new ValueBinding(ResourceStrings.GetString(-1509011712), typeof(NativeBridge.ResolveHandleIndex)));
        bindings.Add(new ValueBinding(ResourceStrings.GetString(-1509011652), typeof(NativeBridge.GetHandleLink)));
        bindings.Add(new ValueBinding(ResourceStrings.GetString(-1509011628), typeof(NativeBridge.BindHandles)));
        bindings.Add(new ValueBinding(ResourceStrings.GetString(-1509011633), typeof(NativeBridge.CopyToBuffer)));
        bindings.Add(new ValueBinding(ResourceStrings.GetString(-1509011616), typeof(NativeBridge.GetDoubleResult)));
        bindings.Add(new ValueBinding(ResourceStrings.GetString(-1509011560), typeof(NativeBridge.GetDoubleValue)));
        bindings.Add(new ValueBinding(ResourceStrings.GetString(-1509011535), typeof(NativeBridge.AttachHandles)));
        bindings.Add(new ValueBinding(ResourceStrings.GetString(-1509011498), typeof(NativeBridge.FinishHandle)));
        bindings.Add(new ValueBinding(ResourceStrings.GetString(-1509011505), typeof(NativeBridge.Shutdown)));
        // This entry and the next are separate functions whose delegate types differ only in the
        // trailing out int that ApplyRegionWithOutput returns.
        bindings.Add(new ValueBinding(ResourceStrings.GetString(-1509011484), typeof(NativeBridge.ApplyRegionWithOutput)));
        bindings.Add(new ValueBinding(ResourceStrings.GetString(-1509013486), typeof(NativeBridge.ApplyRegion)));
        bindings.Add(new ValueBinding(ResourceStrings.GetString(-1509013450), typeof(NativeBridge.QueryDoublePair)));
        bindings.Add(new ValueBinding(ResourceStrings.GetString(-1509013420), typeof(NativeBridge.CreateSurface)));
        bindings.Add(new ValueBinding(ResourceStrings.GetString(-1509013426), typeof(NativeBridge.SetRegion)));
        bindings.Add(new ValueBinding(ResourceStrings.GetString(-1509013408), typeof(NativeBridge.GetSourceHandle)));
        bindings.Add(new ValueBinding(ResourceStrings.GetString(-1509013351), typeof(NativeBridge.ProcessBytesHandle)));
        bindings.Add(new ValueBinding(ResourceStrings.GetString(-1509013326), typeof(NativeBridge.GetIntMeasure)));
        bindings.Add(new ValueBinding(ResourceStrings.GetString(-1509013293), typeof(NativeBridge.GetIntState)));
        bindings.Add(new ValueBinding(ResourceStrings.GetString(-1509013258), typeof(NativeBridge.WriteBytesInts)));
        bindings.Add(new ValueBinding(ResourceStrings.GetString(-1509013267), typeof(NativeBridge.GetIntTag)));
        bindings.Add(new ValueBinding(ResourceStrings.GetString(-1509013241), typeof(NativeBridge.GetBoundsDoubles)));
        bindings.Add(new ValueBinding(ResourceStrings.GetString(-1509013191), typeof(NativeBridge.IsEnabled)));
        bindings.Add(new ValueBinding(ResourceStrings.GetString(-1509013167), typeof(NativeBridge.Stop)));
        bindings.Add(new ValueBinding(ResourceStrings.GetString(-1509013174), typeof(NativeBridge.TryGetHandle)));
        bindings.Add(new ValueBinding(ResourceStrings.GetString(-1509013149), typeof(NativeBridge.PairHandleResult)));
        bindings.Add(new ValueBinding(ResourceStrings.GetString(-1509013094), typeof(NativeBridge.GetUintPair)));
        bindings.Add(new ValueBinding(ResourceStrings.GetString(-1509013062), typeof(NativeBridge.CheckHandleInfo)));
        bindings.Add(new ValueBinding(ResourceStrings.GetString(-1509013026), typeof(NativeBridge.SetGeometry)));
        bindings.Add(new ValueBinding(ResourceStrings.GetString(-1509013002), typeof(NativeBridge.GetHandleParent)));
        bindings.Add(new ValueBinding(ResourceStrings.GetString(-1509013009), typeof(NativeBridge.WriteBuffer)));
        bindings.Add(new ValueBinding(ResourceStrings.GetString(-1509012989), typeof(NativeBridge.ReadBytesCount)));
        bindings.Add(new ValueBinding(ResourceStrings.GetString(-1509012960), typeof(NativeBridge.CombineHandles)));
        bindings.Add(new ValueBinding(ResourceStrings.GetString(-1509012927), typeof(NativeBridge.PairHandleQuery)));
        bindings.Add(new ValueBinding(ResourceStrings.GetString(-1509012893), typeof(NativeBridge.ReadUints)));
        bindings.Add(new ValueBinding(ResourceStrings.GetString(-1509012857), typeof(NativeBridge.GetHandleState)));
        bindings.Add(new ValueBinding(ResourceStrings.GetString(-1509012828), typeof(NativeBridge.GetPairHandle)));
        bindings.Add(new ValueBinding(ResourceStrings.GetString(-1509012769), typeof(NativeBridge.GetUintHandle)));
        bindings.Add(new ValueBinding(ResourceStrings.GetString(-1509012752), typeof(NativeBridge.DrawBatch)));
        bindings.Add(new ValueBinding(ResourceStrings.GetString(-1509012765), typeof(NativeBridge.WriteNamedBuffer)));
        bindings.Add(new ValueBinding(ResourceStrings.GetString(-1509012710), typeof(NativeBridge.ReadInt)));
        bindings.Add(new ValueBinding(ResourceStrings.GetString(-1509012676), typeof(NativeBridge.ComputeIntSum)));
        // CallQueryDoublesFour reads this name and casts to QueryDoublesFour2. The similarly named
        // QueryDoublesFour type is bound further down to the name CallQueryDoubles4 uses.
        bindings.Add(new ValueBinding(ResourceStrings.GetString(-1509012650), typeof(NativeBridge.QueryDoublesFour2)));
        bindings.Add(new ValueBinding(ResourceStrings.GetString(-1509012659), typeof(NativeBridge.GetIntMark)));
        bindings.Add(new ValueBinding(ResourceStrings.GetString(-1509012633), typeof(NativeBridge.GetIntFlag)));
        bindings.Add(new ValueBinding(ResourceStrings.GetString(-1509012581), typeof(NativeBridge.HandleForSlot)));
        bindings.Add(new ValueBinding(ResourceStrings.GetString(-1509012548), typeof(NativeBridge.GetIntReading)));
        bindings.Add(new ValueBinding(ResourceStrings.GetString(-1509012527), typeof(NativeBridge.GetHandle)));
        bindings.Add(new ValueBinding(ResourceStrings.GetString(-1509012492), typeof(NativeBridge.GetCharAt)));
        bindings.Add(new ValueBinding(ResourceStrings.GetString(-1509014505), typeof(NativeBridge.GetIntOut)));
        bindings.Add(new ValueBinding(ResourceStrings.GetString(-1509014475), typeof(NativeBridge.GetFloatPair)));
        bindings.Add(new ValueBinding(ResourceStrings.GetString(-1509014482), typeof(NativeBridge.QueryFloats)));
        bindings.Add(new ValueBinding(ResourceStrings.GetString(-1509014449), typeof(NativeBridge.GetHandleLater)));
        bindings.Add(new ValueBinding(ResourceStrings.GetString(-1509014430), typeof(NativeBridge.GetIntSlot)));
        bindings.Add(new ValueBinding(ResourceStrings.GetString(-1509014396), typeof(NativeBridge.GetIntIndex)));
        bindings.Add(new ValueBinding(ResourceStrings.GetString(-1509014337), typeof(NativeBridge.GetIntCount)));
        bindings.Add(new ValueBinding(ResourceStrings.GetString(-1509014318), typeof(NativeBridge.GetStatus)));
        bindings.Add(new ValueBinding(ResourceStrings.GetString(-1509014283), typeof(NativeBridge.GetIntIdentity)));
        bindings.Add(new ValueBinding(ResourceStrings.GetString(-1509014251), typeof(NativeBridge.GetIntCode)));
        bindings.Add(new ValueBinding(ResourceStrings.GetString(-1509014259), typeof(NativeBridge.SetIntAt)));
        bindings.Add(new ValueBinding(ResourceStrings.GetString(-1509014226), typeof(NativeBridge.GetHandleSlot)));
        bindings.Add(new ValueBinding(ResourceStrings.GetString(-1509014205), typeof(NativeBridge.OpenHandle)));
        bindings.Add(new ValueBinding(ResourceStrings.GetString(-1509014169), typeof(NativeBridge.ReleaseHandle)));
        bindings.Add(new ValueBinding(ResourceStrings.GetString(-1509014140), typeof(NativeBridge.GetIntMode)));
        bindings.Add(new ValueBinding(ResourceStrings.GetString(-1509014087), typeof(NativeBridge.ProcessBytes)));
        bindings.Add(new ValueBinding(ResourceStrings.GetString(-1509014057), typeof(NativeBridge.CompareInts)));
        // Name used by CallQueryDoubles4, paired with QueryDoublesFour, which takes two int inputs
        // before its four doubles.
        bindings.Add(new ValueBinding(ResourceStrings.GetString(-1509014071), typeof(NativeBridge.QueryDoublesFour)));
        bindings.Add(new ValueBinding(ResourceStrings.GetString(-1509014048), typeof(NativeBridge.LinkHandles)));
        bindings.Add(new ValueBinding(ResourceStrings.GetString(-1509013991), typeof(NativeBridge.QueryDoublesSix)));
        bindings.Add(new ValueBinding(ResourceStrings.GetString(-1509013959), typeof(NativeBridge.IsHandleValid)));
        bindings.Add(new ValueBinding(ResourceStrings.GetString(-1509013932), typeof(NativeBridge.GetIntNumber)));
        bindings.Add(new ValueBinding(ResourceStrings.GetString(-1509013949), typeof(NativeBridge.GetIntValue)));
        bindings.Add(new ValueBinding(ResourceStrings.GetString(-1509013920), typeof(NativeBridge.GetHandleByOffset)));
        bindings.Add(new ValueBinding(ResourceStrings.GetString(-1509013864), typeof(NativeBridge.HandleForIndex)));
        bindings.Add(new ValueBinding(ResourceStrings.GetString(-1509013838), typeof(NativeBridge.SetIntPair)));
        bindings.Add(new ValueBinding(ResourceStrings.GetString(-1509013847), typeof(NativeBridge.CheckStruct)));
        bindings.Add(new ValueBinding(ResourceStrings.GetString(-1509013817), typeof(NativeBridge.ComparePairs)));
        bindings.Add(new ValueBinding(ResourceStrings.GetString(-1509013792), typeof(NativeBridge.CreateContext)));
        // Last entry. A function added to the set needs an entry here, a nested delegate type and
        // a wrapper that all use the same name id.
        bindings.Add(new ValueBinding(ResourceStrings.GetString(-1509013755), typeof(NativeBridge.CopyStringInto)));
    }
    /// <summary>
    /// Looks a name up in bindings and registers all entries first if the list is still empty. The
    /// scan compares each stored name to name in order and returns the first match. So the first
    /// registered entry wins if a name were ever present twice, and an unknown name returns null.
    /// </summary>
    private static ValueBinding FindBinding(string name)
    {
        // Lazy registration: the first lookup from any path triggers RegisterBindings. No separate
        // setup call is needed before the wrappers are used.
        if (bindings.Count == 0)
        {
            NativeBridge.RegisterBindings();
        }
        for (int i = 0; i < bindings.Count; i++)
        {
            // string.Equals on two strings is an ordinal, case-sensitive comparison, so a name
            // that differs only in letter case from a registered one is not found.
            if (bindings[i].GetName().Equals(name))
            {
                return bindings[i];
            }
        }
        return null;
    }
    /// <summary>
    /// Resolves the pointer for name if needed and then returns that binding from the list. The
    /// binding returned is the same list element BindFromModule worked on, so any pointer it stored
    /// is visible here. An unregistered name gives null.
    /// </summary>
    private static ValueBinding BindAndFind(string name)
    {
        NativeBridge.BindFromModule(name);
        return NativeBridge.FindBinding(name);
    }
    /// <summary>
    /// Fills in the native pointer for a registered name. The 32 or 64 set is chosen by
    /// ProductInfo.dpp(). Within that set, ProductInfo.dpq() chooses between loading an ni instance
    /// only, which leaves the pointer unset, and loading a module then storing the pointer that
    /// vs.gmp or rj.egn returns for the name.
    /// </summary>
    private unsafe static void BindFromModule(string name)
    {
        ValueBinding binding = NativeBridge.FindBinding(name);
        // Names that RegisterBindings does not know are ignored here; the caller then receives
        // null from FindBinding.
        if (binding == null)
        {
            return;
        }
        // A binding that already holds a pointer needs no work. On the dpq path the pointer is
        // never set, so this branch runs on every call, but the loaders it calls return their
        // cached instance after the first time.
        if (binding.GetPointer() == null)
        {
            // Logs the name being resolved before any loading. The log shows which function first
            // caused a module or ni instance to load.
            Logger.GetLogger().WriteDebugLog(ResourceStrings.GetString(-1509013700) + name, LogLevel.INFO);
            // A false dpp() selects the 32 loaders; true selects the 64 loaders further down.
            if (!ProductInfo.dpp())
            {
                if (ProductInfo.dpq())
                {
                    // Only makes sure an ni instance exists and activeLibrary is set. The actual
                    // lookup on this path happens later, in GetFunctionDelegate through
                    // activeLibrary.dfl.
                    NativeBridge.library32 = NativeBridge.LoadLibrary32();
                }
                else
                {
                    // LoadModule32 already stores into module32, so this assignment writes the
                    // same value back.
                    NativeBridge.module32 = NativeBridge.LoadModule32();
                    // The name passed to vs.gmp is a UTF-16 copy in unmanaged memory made by
                    // ToUnicodePointer.
                    byte* symbol = NativeBridge.ToUnicodePointer(name);
                    // Whatever vs.gmp returns is stored as is. A null result leaves the binding
                    // unresolved, so the next call for this name comes back through this branch
                    // and looks it up again.
                    binding.SetPointer(vs.gmp(NativeBridge.module32, symbol));
                    // Releases the name buffer right after the lookup returns. Nothing after this
                    // line may use symbol.
                    Marshal.FreeHGlobal(new IntPtr(symbol));
                }
            }
            else
            {
                if (ProductInfo.dpq())
                {
                    // 64 counterpart of the LoadLibrary32 branch, again leaving the binding
                    // pointer unset.
                    NativeBridge.library64 = NativeBridge.LoadLibrary64();
                }
                else
                {
                    // 64 counterpart of the module branch, using rj.egn for the lookup and freeing
                    // the UTF-16 name buffer the same way.
                    NativeBridge.module64 = NativeBridge.LoadModule64();
                    byte* symbol = NativeBridge.ToUnicodePointer(name);
                    binding.SetPointer(rj.egn(NativeBridge.module64, symbol));
                    Marshal.FreeHGlobal(new IntPtr(symbol));
                }
            }
        }
    }
    /// <summary>
    /// Writes message at INFO level only when ProductInfo.dpr() is true. Callers still build the
    /// concatenated string before this check, so the text is created even when nothing is logged.
    /// </summary>
    internal static void LogIfEnabled(string message)
    {
        if (ProductInfo.dpr())
        {
            Logger.GetLogger().WriteDebugLog(message, LogLevel.INFO);
        }
    }
    /// <summary>
    /// Releases whatever was loaded: module32 through vs.gmq and module64 through rj.egl, then
    /// activeLibrary, library32 and library64 through Dispose, in that order. Each step has its own
    /// null check, so the method can run whether one path, both or neither was used.
    /// </summary>
    internal unsafe static void ReleaseLoaders()
    {
        if (NativeBridge.module32 != null)
        {
            vs.gmq(NativeBridge.module32);
        }
        if (NativeBridge.module64 != null)
        {
            rj.egl(NativeBridge.module64);
        }
        if (NativeBridge.activeLibrary != null)
        {
            NativeBridge.activeLibrary.Dispose();
        }
        if (NativeBridge.library32 != null)
        {
            NativeBridge.library32.Dispose();
        }
        if (NativeBridge.library64 != null)
        {
            NativeBridge.library64.Dispose();
        }
    }
    /// <summary>
    /// Returns a delegate for name whose runtime type is the one registered for it. On the non-dpq
    /// path it wraps the stored function pointer with Marshal.GetDelegateForFunctionPointer. On the
    /// dpq path it asks activeLibrary.dfl with the name and type. dpq() is read both here and in
    /// BindFromModule, and the two reads must agree for the pointer or activeLibrary to be ready.
    /// </summary>
    internal unsafe static Delegate GetFunctionDelegate(string name)
    {
        // Logs every resolution unconditionally. Because the wrappers resolve on each call, this
        // line appears once per native call.
        Logger.GetLogger().WriteDebugLog(ResourceStrings.GetString(-1509013677) + name, LogLevel.INFO);
        // The binding is used without a null check below, so name must be one registered in
        // RegisterBindings.
        ValueBinding binding = NativeBridge.BindAndFind(name);
        if (!ProductInfo.dpq())
        {
            // Builds a new delegate over the stored pointer on each call.
            // Marshal.GetDelegateForFunctionPointer throws when the pointer is zero, which is the
            // case when the module lookup returned null.
            return Marshal.GetDelegateForFunctionPointer(new IntPtr((void*)binding.GetPointer()), binding.GetBoundType());
        }
        // Resolution through the ni instance, keyed by the binding's stored name and delegate type
        // rather than by a pointer.
        return NativeBridge.activeLibrary.dfl(binding.GetName(), binding.GetBoundType());
    }
    /// <summary>
    /// Calls the CheckStruct function. Every wrapper follows the same four steps: read the name,
    /// log the start, resolve and cast the delegate, then log the end. The MarshalAs on arg1 has no
    /// effect on this managed call. The attribute that shapes how arg1 reaches native code is the
    /// one on the CheckStruct delegate parameter.
    /// </summary>
    internal static bool CallCheckStruct(nint handle, [MarshalAs(UnmanagedType.LPStruct)] NativeWriter arg1, int arg2)
    {
        string name = ResourceStrings.GetString(-1509013847);
        // The suffix at -1509013645 marks entry to a call and -1509013664 marks its exit. The same
        // pair is used by every wrapper, so the log shows matched begin and end lines per function
        // name.
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013645));
        // The cast succeeds only because RegisterBindings paired this same name id with the
        // CheckStruct type, and that type became the delegate's runtime type.
        bool result = ((NativeBridge.CheckStruct)NativeBridge.GetFunctionDelegate(name))(handle, arg1, arg2);
        // If the native call throws, this end line is skipped, so a begin line with no matching
        // end shows where a failure happened.
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013664));
        return result;
    }
    /// <summary>
    /// Calls the no-argument Initialize function. Unlike most wrappers, it logs through Logger
    /// directly, so its begin and end lines are written whatever ProductInfo.dpr() returns.
    /// </summary>
    internal static void CallInitialize()
    {
        string name = ResourceStrings.GetString(-1509010457);
        Logger.GetLogger().WriteDebugLog(name + ResourceStrings.GetString(-1509013645), LogLevel.INFO);
        ((NativeBridge.Initialize)NativeBridge.GetFunctionDelegate(name))();
        Logger.GetLogger().WriteDebugLog(name + ResourceStrings.GetString(-1509013664), LogLevel.INFO);
    }
    /// <summary>
    /// Calls the no-argument Start function, also with unconditional logging like CallInitialize.
    /// </summary>
    internal static void CallStart()
    {
        string name = ResourceStrings.GetString(-1509012047);
        Logger.GetLogger().WriteDebugLog(name + ResourceStrings.GetString(-1509013645), LogLevel.INFO);
        ((NativeBridge.Start)NativeBridge.GetFunctionDelegate(name))();
        Logger.GetLogger().WriteDebugLog(name + ResourceStrings.GetString(-1509013664), LogLevel.INFO);
    }
    /// <summary>
    /// Passes handle through unchanged and returns nothing; the function's effect is visible only
    /// through later calls.
    /// </summary>
    internal static void CallFreeResource(nint handle)
    {
        string name = ResourceStrings.GetString(-1509012025);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013645));
        ((NativeBridge.FreeResource)NativeBridge.GetFunctionDelegate(name))(handle);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013664));
    }
    /// <summary>
    /// A bool return marshalled from a delegate uses the 4-byte BOOL form by default, so any
    /// non-zero native value comes back as true.
    /// </summary>
    internal static bool CallIsHandleValid(nint handle)
    {
        string name = ResourceStrings.GetString(-1509013959);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013645));
        bool result = ((NativeBridge.IsHandleValid)NativeBridge.GetFunctionDelegate(name))(handle);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013664));
        return result;
    }
    /// <summary>
    /// Forwards one int and returns the native int result unchanged; no range is checked on either
    /// side.
    /// </summary>
    internal static int CallSetIntPair(nint handle, int arg1)
    {
        string name = ResourceStrings.GetString(-1509013838);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013645));
        int result = ((NativeBridge.SetIntPair)NativeBridge.GetFunctionDelegate(name))(handle, arg1);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013664));
        return result;
    }
    /// <summary>
    /// Single-handle int query; the result is passed back without interpretation.
    /// </summary>
    internal static int CallGetIntNumber(nint handle)
    {
        string name = ResourceStrings.GetString(-1509013932);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013645));
        int result = ((NativeBridge.GetIntNumber)NativeBridge.GetFunctionDelegate(name))(handle);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013664));
        return result;
    }
    internal static int CallGetIntResult(nint handle)
    {
        string name = ResourceStrings.GetString(-1509011976);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013645));
        int result = ((NativeBridge.GetIntResult)NativeBridge.GetFunctionDelegate(name))(handle);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013664));
        return result;
    }
    /// <summary>
    /// uint result, so a native value with the top bit set comes back as a large positive number
    /// rather than a negative one.
    /// </summary>
    internal static uint CallGetUintResult(nint handle)
    {
        string name = ResourceStrings.GetString(-1509011952);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013645));
        uint result = ((NativeBridge.GetUintResult)NativeBridge.GetFunctionDelegate(name))(handle);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013664));
        return result;
    }
    /// <summary>
    /// nint is pointer-sized, so both handles and the returned handle take 4 bytes in a 32-bit
    /// process and 8 in a 64-bit one.
    /// </summary>
    internal static nint CallOpenHandlePair(nint handle, nint arg1)
    {
        string name = ResourceStrings.GetString(-1509011915);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013645));
        nint result = ((NativeBridge.OpenHandlePair)NativeBridge.GetFunctionDelegate(name))(handle, arg1);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013664));
        return result;
    }
    /// <summary>
    /// arg2 travels as a 32-bit unsigned value, so 0x80000000 arrives with the same bits it was
    /// given.
    /// </summary>
    internal static void CallSetIntUint(nint handle, int arg1, uint arg2)
    {
        string name = ResourceStrings.GetString(-1509011885);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013645));
        ((NativeBridge.SetIntUint)NativeBridge.GetFunctionDelegate(name))(handle, arg1, arg2);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013664));
    }
    /// <summary>
    /// Passes a single byte; the native parameter receives the value as given, 0 to 255.
    /// </summary>
    internal static void CallSetByteValue(nint handle, byte arg1)
    {
        string name = ResourceStrings.GetString(-1509011847);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013645));
        ((NativeBridge.SetByteValue)NativeBridge.GetFunctionDelegate(name))(handle, arg1);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013664));
    }
    internal static void CallDisposeHandle(nint handle)
    {
        string name = ResourceStrings.GetString(-1509011833);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013645));
        ((NativeBridge.DisposeHandle)NativeBridge.GetFunctionDelegate(name))(handle);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013664));
    }
    internal static void CallCloseHandle(nint handle)
    {
        string name = ResourceStrings.GetString(-1509011803);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013645));
        ((NativeBridge.CloseHandle)NativeBridge.GetFunctionDelegate(name))(handle);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013664));
    }
    internal static void CallFreeSurface(nint handle)
    {
        string name = ResourceStrings.GetString(-1509011771);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013645));
        ((NativeBridge.FreeSurface)NativeBridge.GetFunctionDelegate(name))(handle);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013664));
    }
    /// <summary>
    /// An enum is passed as its underlying integer, so combined NativeSaveFlags values reach native
    /// code as one bit pattern.
    /// </summary>
    internal static void CallSetInfo(nint handle, NativeEnums.NativeSaveFlags arg1)
    {
        string name = ResourceStrings.GetString(-1509011741);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013645));
        ((NativeBridge.SetInfo)NativeBridge.GetFunctionDelegate(name))(handle, arg1);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013664));
    }
    /// <summary>
    /// The int arg1 is forwarded unchecked; the returned nint is whatever the native side produces.
    /// </summary>
    internal static nint CallResolveHandleIndex(nint handle, int arg1)
    {
        string name = ResourceStrings.GetString(-1509011712);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013645));
        nint result = ((NativeBridge.ResolveHandleIndex)NativeBridge.GetFunctionDelegate(name))(handle, arg1);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013664));
        return result;
    }
    internal static nint CallGetHandleLink(nint handle)
    {
        string name = ResourceStrings.GetString(-1509011652);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013645));
        nint result = ((NativeBridge.GetHandleLink)NativeBridge.GetFunctionDelegate(name))(handle);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013664));
        return result;
    }
    internal static void CallBindHandles(nint handle, nint arg1)
    {
        string name = ResourceStrings.GetString(-1509011628);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013645));
        ((NativeBridge.BindHandles)NativeBridge.GetFunctionDelegate(name))(handle, arg1);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013664));
    }
    /// <summary>
    /// arg1 is a raw pointer-sized value that the caller supplies. The NativeFlag enum arrives as
    /// its underlying integer.
    /// </summary>
    internal static void CallCopyToBuffer(nint handle, nint arg1, NativeEnums.NativeFlag arg2)
    {
        string name = ResourceStrings.GetString(-1509011633);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013645));
        ((NativeBridge.CopyToBuffer)NativeBridge.GetFunctionDelegate(name))(handle, arg1, arg2);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013664));
    }
    /// <summary>
    /// double results come back as 8-byte floating-point values, with no conversion in between.
    /// </summary>
    internal static double CallGetDoubleResult(nint handle)
    {
        string name = ResourceStrings.GetString(-1509011616);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013645));
        double result = ((NativeBridge.GetDoubleResult)NativeBridge.GetFunctionDelegate(name))(handle);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013664));
        return result;
    }
    internal static double CallGetDoubleValue(nint handle)
    {
        string name = ResourceStrings.GetString(-1509011560);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013645));
        double result = ((NativeBridge.GetDoubleValue)NativeBridge.GetFunctionDelegate(name))(handle);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013664));
        return result;
    }
    internal static void CallAttachHandles(nint handle, nint arg1)
    {
        string name = ResourceStrings.GetString(-1509011535);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013645));
        ((NativeBridge.AttachHandles)NativeBridge.GetFunctionDelegate(name))(handle, arg1);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013664));
    }
    internal static void CallFinishHandle(nint handle)
    {
        string name = ResourceStrings.GetString(-1509011498);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013645));
        ((NativeBridge.FinishHandle)NativeBridge.GetFunctionDelegate(name))(handle);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013664));
    }
    internal static void CallShutdown(nint handle)
    {
        string name = ResourceStrings.GetString(-1509011505);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013645));
        ((NativeBridge.Shutdown)NativeBridge.GetFunctionDelegate(name))(handle);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013664));
    }
    /// <summary>
    /// Passes seven inputs and the render flags; arg8 receives the int the native function writes
    /// through its out parameter. Only this variant and CallApplyRegion share the arg1 to arg7
    /// layout.
    /// </summary>
    internal static void CallApplyRegionWithOutput(nint handle, nint arg1, int arg2, int arg3, int arg4, int arg5, int arg6, NativeEnums.NativeRenderFlags arg7, out int arg8)
    {
        string name = ResourceStrings.GetString(-1509011484);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013645));
        ((NativeBridge.ApplyRegionWithOutput)NativeBridge.GetFunctionDelegate(name))(handle, arg1, arg2, arg3, arg4, arg5, arg6, arg7, out arg8);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013664));
    }
    /// <summary>
    /// Same inputs as CallApplyRegionWithOutput, bound to a different function name and without the
    /// trailing out int.
    /// </summary>
    internal static void CallApplyRegion(nint handle, nint arg1, int arg2, int arg3, int arg4, int arg5, int arg6, NativeEnums.NativeRenderFlags arg7)
    {
        string name = ResourceStrings.GetString(-1509013486);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013645));
        ((NativeBridge.ApplyRegion)NativeBridge.GetFunctionDelegate(name))(handle, arg1, arg2, arg3, arg4, arg5, arg6, arg7);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013664));
    }
    /// <summary>
    /// The int result and both doubles are handed back together. The wrapper does not look at the
    /// result before the caller reads arg2 and arg3.
    /// </summary>
    internal static int CallQueryDoublePair(nint handle, int arg1, out double arg2, out double arg3)
    {
        string name = ResourceStrings.GetString(-1509013450);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013645));
        int result = ((NativeBridge.QueryDoublePair)NativeBridge.GetFunctionDelegate(name))(handle, arg1, out arg2, out arg3);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013664));
        return result;
    }
    /// <summary>
    /// Forwards an int alongside the handle and returns a handle.
    /// </summary>
    internal static nint CallGetHandleByOffset(nint handle, int arg1)
    {
        string name = ResourceStrings.GetString(-1509013920);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013645));
        nint result = ((NativeBridge.GetHandleByOffset)NativeBridge.GetFunctionDelegate(name))(handle, arg1);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013664));
        return result;
    }
    internal static int CallGetIntValue(nint handle)
    {
        string name = ResourceStrings.GetString(-1509013949);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013645));
        int result = ((NativeBridge.GetIntValue)NativeBridge.GetFunctionDelegate(name))(handle);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013664));
        return result;
    }
    /// <summary>
    /// Takes no leading handle: three ints, a pointer-sized value, then another int, in the order
    /// the CreateSurface delegate declares.
    /// </summary>
    internal static nint CallCreateSurface(int arg1, int arg2, int arg3, nint arg4, int arg5)
    {
        string name = ResourceStrings.GetString(-1509013420);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013645));
        nint result = ((NativeBridge.CreateSurface)NativeBridge.GetFunctionDelegate(name))(arg1, arg2, arg3, arg4, arg5);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013664));
        return result;
    }
    internal static void CallSetRegion(nint handle, int arg1, int arg2, int arg3, int arg4, uint arg5)
    {
        string name = ResourceStrings.GetString(-1509013426);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013645));
        ((NativeBridge.SetRegion)NativeBridge.GetFunctionDelegate(name))(handle, arg1, arg2, arg3, arg4, arg5);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013664));
    }
    /// <summary>
    /// Returns another handle derived from handle; ownership of the result follows the native API.
    /// </summary>
    internal static nint CallGetSourceHandle(nint handle)
    {
        string name = ResourceStrings.GetString(-1509013408);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013645));
        nint result = ((NativeBridge.GetSourceHandle)NativeBridge.GetFunctionDelegate(name))(handle);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013664));
        return result;
    }
    /// <summary>
    /// The delegate gives arg1 no MarshalAs, so it goes out as a pointer to its first element.
    /// Nothing in the signature sends arg1.Length, so the other arguments are the only size
    /// information the native side gets.
    /// </summary>
    internal static nint CallProcessBytesHandle(nint handle, byte[] arg1, NativeEnums.NativeSearchFlags arg2, int arg3)
    {
        string name = ResourceStrings.GetString(-1509013351);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013645));
        nint result = ((NativeBridge.ProcessBytesHandle)NativeBridge.GetFunctionDelegate(name))(handle, arg1, arg2, arg3);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013664));
        return result;
    }
    internal static int CallGetIntMeasure(nint handle)
    {
        string name = ResourceStrings.GetString(-1509013326);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013645));
        int result = ((NativeBridge.GetIntMeasure)NativeBridge.GetFunctionDelegate(name))(handle);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013664));
        return result;
    }
    internal static int CallGetIntState(nint handle)
    {
        string name = ResourceStrings.GetString(-1509013293);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013645));
        int result = ((NativeBridge.GetIntState)NativeBridge.GetFunctionDelegate(name))(handle);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013664));
        return result;
    }
    internal static int CallGetIntTag(nint handle)
    {
        string name = ResourceStrings.GetString(-1509013267);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013645));
        int result = ((NativeBridge.GetIntTag)NativeBridge.GetFunctionDelegate(name))(handle);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013664));
        return result;
    }
    /// <summary>
    /// arg3 is passed as a pointer without its length. arg1 and arg2 are the only integers the
    /// native side receives next to it.
    /// </summary>
    internal static int CallWriteBytesInts(nint handle, int arg1, int arg2, byte[] arg3)
    {
        string name = ResourceStrings.GetString(-1509013258);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013645));
        int result = ((NativeBridge.WriteBytesInts)NativeBridge.GetFunctionDelegate(name))(handle, arg1, arg2, arg3);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013664));
        return result;
    }
    /// <summary>
    /// Four doubles are written back through out parameters for the int selector arg1; the void
    /// return gives no success signal.
    /// </summary>
    internal static void CallGetBoundsDoubles(nint handle, int arg1, out double arg2, out double arg3, out double arg4, out double arg5)
    {
        string name = ResourceStrings.GetString(-1509013241);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013645));
        ((NativeBridge.GetBoundsDoubles)NativeBridge.GetFunctionDelegate(name))(handle, arg1, out arg2, out arg3, out arg4, out arg5);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013664));
    }
    /// <summary>
    /// bool return, marshalled as a 4-byte BOOL as in CallIsHandleValid.
    /// </summary>
    internal static bool CallIsEnabled(nint handle)
    {
        string name = ResourceStrings.GetString(-1509013191);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013645));
        bool result = ((NativeBridge.IsEnabled)NativeBridge.GetFunctionDelegate(name))(handle);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013664));
        return result;
    }
    internal static void CallStop(nint handle)
    {
        string name = ResourceStrings.GetString(-1509013167);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013645));
        ((NativeBridge.Stop)NativeBridge.GetFunctionDelegate(name))(handle);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013664));
    }
    /// <summary>
    /// arg1 is passed by reference, so the native side can both read it and change it. arg2
    /// receives a handle, and the bool result is returned to the caller.
    /// </summary>
    internal static bool CallTryGetHandle(nint handle, ref int arg1, out nint arg2)
    {
        string name = ResourceStrings.GetString(-1509013174);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013645));
        bool result = ((NativeBridge.TryGetHandle)NativeBridge.GetFunctionDelegate(name))(handle, ref arg1, out arg2);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013664));
        return result;
    }
    internal static nint CallPairHandleResult(nint handle, nint arg1)
    {
        string name = ResourceStrings.GetString(-1509013149);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013645));
        nint result = ((NativeBridge.PairHandleResult)NativeBridge.GetFunctionDelegate(name))(handle, arg1);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013664));
        return result;
    }
    /// <summary>
    /// Returns a 32-bit unsigned value computed from two handles.
    /// </summary>
    internal static uint CallGetUintPair(nint handle, nint arg1)
    {
        string name = ResourceStrings.GetString(-1509013094);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013645));
        uint result = ((NativeBridge.GetUintPair)NativeBridge.GetFunctionDelegate(name))(handle, arg1);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013664));
        return result;
    }
    /// <summary>
    /// NativeMethods.NativeRect is passed by value, so the native side receives a copy laid out as
    /// that struct declares.
    /// </summary>
    internal static bool CallCheckHandleInfo(nint handle, NativeMethods.NativeRect arg1)
    {
        string name = ResourceStrings.GetString(-1509013062);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013645));
        bool result = ((NativeBridge.CheckHandleInfo)NativeBridge.GetFunctionDelegate(name))(handle, arg1);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013664));
        return result;
    }
    /// <summary>
    /// Sends five ints and two doubles and receives two ints back through arg8 and arg9, in the
    /// exact order the SetGeometry delegate declares.
    /// </summary>
    internal static void CallSetGeometry(nint handle, int arg1, int arg2, int arg3, int arg4, int arg5, double arg6, double arg7, out int arg8, out int arg9)
    {
        string name = ResourceStrings.GetString(-1509013026);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013645));
        ((NativeBridge.SetGeometry)NativeBridge.GetFunctionDelegate(name))(handle, arg1, arg2, arg3, arg4, arg5, arg6, arg7, out arg8, out arg9);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013664));
    }
    internal static nint CallGetHandleParent(nint handle)
    {
        string name = ResourceStrings.GetString(-1509013002);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013645));
        nint result = ((NativeBridge.GetHandleParent)NativeBridge.GetFunctionDelegate(name))(handle);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013664));
        return result;
    }
    /// <summary>
    /// Two handles and a byte array go out with a uint count. The uint result is returned as
    /// produced.
    /// </summary>
    internal static uint CallWriteBuffer(nint handle, nint arg1, byte[] arg2, uint arg3)
    {
        string name = ResourceStrings.GetString(-1509013009);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013645));
        uint result = ((NativeBridge.WriteBuffer)NativeBridge.GetFunctionDelegate(name))(handle, arg1, arg2, arg3);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013664));
        return result;
    }
    /// <summary>
    /// A byte array and a uint go out; the native uint result comes back unchanged.
    /// </summary>
    internal static uint CallReadBytesCount(nint handle, byte[] arg1, uint arg2)
    {
        string name = ResourceStrings.GetString(-1509012989);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013645));
        uint result = ((NativeBridge.ReadBytesCount)NativeBridge.GetFunctionDelegate(name))(handle, arg1, arg2);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013664));
        return result;
    }
    internal static nint CallCombineHandles(nint handle, nint arg1)
    {
        string name = ResourceStrings.GetString(-1509012960);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013645));
        nint result = ((NativeBridge.CombineHandles)NativeBridge.GetFunctionDelegate(name))(handle, arg1);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013664));
        return result;
    }
    internal static nint CallPairHandleQuery(nint handle, nint arg1)
    {
        string name = ResourceStrings.GetString(-1509012927);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013645));
        nint result = ((NativeBridge.PairHandleQuery)NativeBridge.GetFunctionDelegate(name))(handle, arg1);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013664));
        return result;
    }
    /// <summary>
    /// Same parameter shape as CallReadBytesCount but bound to a different native name.
    /// </summary>
    internal static uint CallReadUints(nint handle, byte[] arg1, uint arg2)
    {
        string name = ResourceStrings.GetString(-1509012893);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013645));
        uint result = ((NativeBridge.ReadUints)NativeBridge.GetFunctionDelegate(name))(handle, arg1, arg2);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013664));
        return result;
    }
    internal static nint CallGetHandleState(nint handle)
    {
        string name = ResourceStrings.GetString(-1509012857);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013645));
        nint result = ((NativeBridge.GetHandleState)NativeBridge.GetFunctionDelegate(name))(handle);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013664));
        return result;
    }
    internal static nint CallGetPairHandle(nint handle, nint arg1)
    {
        string name = ResourceStrings.GetString(-1509012828);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013645));
        nint result = ((NativeBridge.GetPairHandle)NativeBridge.GetFunctionDelegate(name))(handle, arg1);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013664));
        return result;
    }
    internal static uint CallGetUintHandle(nint handle)
    {
        string name = ResourceStrings.GetString(-1509012769);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013645));
        uint result = ((NativeBridge.GetUintHandle)NativeBridge.GetFunctionDelegate(name))(handle);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013664));
        return result;
    }
    /// <summary>
    /// The delegate gives arg2 no MarshalAs, so the default string marshalling for delegate
    /// parameters applies.
    /// </summary>
    internal static nint CallCreateNamedHandle(nint handle, int arg1, string arg2)
    {
        string name = ResourceStrings.GetString(-1509012052);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013645));
        nint result = ((NativeBridge.CreateNamedHandle)NativeBridge.GetFunctionDelegate(name))(handle, arg1, arg2);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013664));
        return result;
    }
    /// <summary>
    /// Via the delegate's LPStr attribute, arg1 is sent as a null-terminated ANSI string, and
    /// characters outside the ANSI code page may not survive the conversion. arg2 is sent as a
    /// pointer.
    /// </summary>
    internal static int CallWriteNamedBuffer(nint handle, string arg1, byte[] arg2, int arg3)
    {
        string name = ResourceStrings.GetString(-1509012765);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013645));
        int result = ((NativeBridge.WriteNamedBuffer)NativeBridge.GetFunctionDelegate(name))(handle, arg1, arg2, arg3);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013664));
        return result;
    }
    /// <summary>
    /// The native int result is returned, and arg1 receives the 32-bit value the function writes,
    /// marshalled as I4 per the delegate.
    /// </summary>
    internal static int CallReadInt(nint handle, out int arg1)
    {
        string name = ResourceStrings.GetString(-1509012710);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013645));
        int result = ((NativeBridge.ReadInt)NativeBridge.GetFunctionDelegate(name))(handle, out arg1);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013664));
        return result;
    }
    /// <summary>
    /// Two ints and a handle go in and a single int comes back; no overflow check happens on the
    /// managed side.
    /// </summary>
    internal static int CallComputeIntSum(nint handle, int arg1, int arg2)
    {
        string name = ResourceStrings.GetString(-1509012676);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013645));
        int result = ((NativeBridge.ComputeIntSum)NativeBridge.GetFunctionDelegate(name))(handle, arg1, arg2);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013664));
        return result;
    }
    /// <summary>
    /// Bound to the name paired with QueryDoublesFour2, whose four outs carry explicit R8
    /// marshalling. Do not confuse it with CallQueryDoubles4, which uses the QueryDoublesFour type.
    /// </summary>
    internal static void CallQueryDoublesFour(nint handle, int arg1, out double arg2, out double arg3, out double arg4, out double arg5)
    {
        string name = ResourceStrings.GetString(-1509012650);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013645));
        ((NativeBridge.QueryDoublesFour2)NativeBridge.GetFunctionDelegate(name))(handle, arg1, out arg2, out arg3, out arg4, out arg5);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013664));
    }
    internal static int CallGetIntMark(nint handle)
    {
        string name = ResourceStrings.GetString(-1509012659);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013645));
        int result = ((NativeBridge.GetIntMark)NativeBridge.GetFunctionDelegate(name))(handle);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013664));
        return result;
    }
    internal static int CallGetIntFlag(nint handle)
    {
        string name = ResourceStrings.GetString(-1509012633);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013645));
        int result = ((NativeBridge.GetIntFlag)NativeBridge.GetFunctionDelegate(name))(handle);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013664));
        return result;
    }
    /// <summary>
    /// Returns the handle for the int slot arg1, with no range check before the call.
    /// </summary>
    internal static nint CallHandleForSlot(nint handle, int arg1)
    {
        string name = ResourceStrings.GetString(-1509012581);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013645));
        nint result = ((NativeBridge.HandleForSlot)NativeBridge.GetFunctionDelegate(name))(handle, arg1);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013664));
        return result;
    }
    internal static nint CallHandleForIndex(nint handle, int arg1)
    {
        string name = ResourceStrings.GetString(-1509013864);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013645));
        nint result = ((NativeBridge.HandleForIndex)NativeBridge.GetFunctionDelegate(name))(handle, arg1);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013664));
        return result;
    }
    internal static int CallGetIntReading(nint handle)
    {
        string name = ResourceStrings.GetString(-1509012548);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013645));
        int result = ((NativeBridge.GetIntReading)NativeBridge.GetFunctionDelegate(name))(handle);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013664));
        return result;
    }
    internal static nint CallGetHandle(nint handle)
    {
        string name = ResourceStrings.GetString(-1509012527);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013645));
        nint result = ((NativeBridge.GetHandle)NativeBridge.GetFunctionDelegate(name))(handle);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013664));
        return result;
    }
    /// <summary>
    /// Returns a single char for position arg1, which the delegate marshals as a 4-byte int.
    /// </summary>
    internal static char CallGetCharAt(nint handle, int arg1)
    {
        string name = ResourceStrings.GetString(-1509012492);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013645));
        char result = ((NativeBridge.GetCharAt)NativeBridge.GetFunctionDelegate(name))(handle, arg1);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013664));
        return result;
    }
    internal static void CallGetIntOut(nint handle, int arg1, out int arg2)
    {
        string name = ResourceStrings.GetString(-1509014505);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013645));
        ((NativeBridge.GetIntOut)NativeBridge.GetFunctionDelegate(name))(handle, arg1, out arg2);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013664));
    }
    /// <summary>
    /// Both outputs are 4-byte floats, marshalled as R4 per the delegate declaration.
    /// </summary>
    internal static void CallGetFloatPair(nint handle, out float arg1, out float arg2)
    {
        string name = ResourceStrings.GetString(-1509014475);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013645));
        ((NativeBridge.GetFloatPair)NativeBridge.GetFunctionDelegate(name))(handle, out arg1, out arg2);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013664));
    }
    /// <summary>
    /// arg1 is marshalled per the delegate's LPStruct attribute; four floats come back through the
    /// out parameters.
    /// </summary>
    internal static void CallQueryFloats(nint handle, NativeMethods.ij arg1, out float arg2, out float arg3, out float arg4, out float arg5)
    {
        string name = ResourceStrings.GetString(-1509014482);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013645));
        ((NativeBridge.QueryFloats)NativeBridge.GetFunctionDelegate(name))(handle, arg1, out arg2, out arg3, out arg4, out arg5);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013664));
    }
    internal static nint CallGetHandleLater(nint handle)
    {
        string name = ResourceStrings.GetString(-1509014449);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013645));
        nint result = ((NativeBridge.GetHandleLater)NativeBridge.GetFunctionDelegate(name))(handle);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013664));
        return result;
    }
    internal static int CallGetIntSlot(nint handle)
    {
        string name = ResourceStrings.GetString(-1509014430);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013645));
        int result = ((NativeBridge.GetIntSlot)NativeBridge.GetFunctionDelegate(name))(handle);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013664));
        return result;
    }
    internal static int CallGetIntIndex(nint handle)
    {
        string name = ResourceStrings.GetString(-1509014396);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013645));
        int result = ((NativeBridge.GetIntIndex)NativeBridge.GetFunctionDelegate(name))(handle);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013664));
        return result;
    }
    internal static int CallGetIntCount(nint handle)
    {
        string name = ResourceStrings.GetString(-1509014337);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013645));
        int result = ((NativeBridge.GetIntCount)NativeBridge.GetFunctionDelegate(name))(handle);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013664));
        return result;
    }
    /// <summary>
    /// Returns whatever kq value the native function produces, with no translation here.
    /// </summary>
    internal static kq CallGetStatus(nint handle)
    {
        string name = ResourceStrings.GetString(-1509014318);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013645));
        kq result = ((NativeBridge.GetStatus)NativeBridge.GetFunctionDelegate(name))(handle);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013664));
        return result;
    }
    internal static int CallGetIntIdentity(nint handle)
    {
        string name = ResourceStrings.GetString(-1509014283);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013645));
        int result = ((NativeBridge.GetIntIdentity)NativeBridge.GetFunctionDelegate(name))(handle);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013664));
        return result;
    }
    internal static int CallGetIntCode(nint handle)
    {
        string name = ResourceStrings.GetString(-1509014251);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013645));
        int result = ((NativeBridge.GetIntCode)NativeBridge.GetFunctionDelegate(name))(handle);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013664));
        return result;
    }
    internal static int CallSetIntAt(nint handle, int arg1)
    {
        string name = ResourceStrings.GetString(-1509014259);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013645));
        int result = ((NativeBridge.SetIntAt)NativeBridge.GetFunctionDelegate(name))(handle, arg1);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013664));
        return result;
    }
    internal static nint CallGetHandleSlot(nint handle)
    {
        string name = ResourceStrings.GetString(-1509014226);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013645));
        nint result = ((NativeBridge.GetHandleSlot)NativeBridge.GetFunctionDelegate(name))(handle);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013664));
        return result;
    }
    internal static nint CallOpenHandle(nint handle)
    {
        string name = ResourceStrings.GetString(-1509014205);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013645));
        nint result = ((NativeBridge.OpenHandle)NativeBridge.GetFunctionDelegate(name))(handle);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013664));
        return result;
    }
    internal static void CallReleaseHandle(nint handle)
    {
        string name = ResourceStrings.GetString(-1509014169);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013645));
        ((NativeBridge.ReleaseHandle)NativeBridge.GetFunctionDelegate(name))(handle);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013664));
    }
    internal static int CallGetIntMode(nint handle)
    {
        string name = ResourceStrings.GetString(-1509014140);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013645));
        int result = ((NativeBridge.GetIntMode)NativeBridge.GetFunctionDelegate(name))(handle);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013664));
        return result;
    }
    /// <summary>
    /// arg2 goes out as a pointer, and the ints arg1 and arg3 travel beside it; the int result is
    /// returned unchanged.
    /// </summary>
    internal static int CallProcessBytes(nint handle, int arg1, byte[] arg2, int arg3)
    {
        string name = ResourceStrings.GetString(-1509014087);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013645));
        int result = ((NativeBridge.ProcessBytes)NativeBridge.GetFunctionDelegate(name))(handle, arg1, arg2, arg3);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013664));
        return result;
    }
    internal static int CallCompareInts(nint handle, int arg1)
    {
        string name = ResourceStrings.GetString(-1509014057);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013645));
        int result = ((NativeBridge.CompareInts)NativeBridge.GetFunctionDelegate(name))(handle, arg1);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013664));
        return result;
    }
    /// <summary>
    /// Bound to the name paired with QueryDoublesFour: two int inputs, then four doubles written
    /// back.
    /// </summary>
    internal static void CallQueryDoubles4(nint handle, int arg1, int arg2, out double arg3, out double arg4, out double arg5, out double arg6)
    {
        string name = ResourceStrings.GetString(-1509014071);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013645));
        ((NativeBridge.QueryDoublesFour)NativeBridge.GetFunctionDelegate(name))(handle, arg1, arg2, out arg3, out arg4, out arg5, out arg6);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013664));
    }
    internal static nint CallLinkHandles(nint handle, nint arg1)
    {
        string name = ResourceStrings.GetString(-1509014048);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013645));
        nint result = ((NativeBridge.LinkHandles)NativeBridge.GetFunctionDelegate(name))(handle, arg1);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013664));
        return result;
    }
    /// <summary>
    /// Five int inputs, then six doubles written back through out parameters, in the declaration
    /// order of QueryDoublesSix.
    /// </summary>
    internal static void CallQueryDoublesSix(nint handle, int arg1, int arg2, int arg3, int arg4, int arg5, out double arg6, out double arg7, out double arg8, out double arg9, out double arg10, out double arg11)
    {
        string name = ResourceStrings.GetString(-1509013991);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013645));
        ((NativeBridge.QueryDoublesSix)NativeBridge.GetFunctionDelegate(name))(handle, arg1, arg2, arg3, arg4, arg5, out arg6, out arg7, out arg8, out arg9, out arg10, out arg11);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013664));
    }
    /// <summary>
    /// Passes three pointer-sized values, five ints and the render flags; the void return gives no
    /// result.
    /// </summary>
    internal static void CallDrawBatch(nint handle, nint arg1, nint arg2, int arg3, int arg4, int arg5, int arg6, int arg7, NativeEnums.NativeRenderFlags arg8)
    {
        string name = ResourceStrings.GetString(-1509012752);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013645));
        ((NativeBridge.DrawBatch)NativeBridge.GetFunctionDelegate(name))(handle, arg1, arg2, arg3, arg4, arg5, arg6, arg7, arg8);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013664));
    }
    internal static bool CallComparePairs(nint handle, nint arg1)
    {
        string name = ResourceStrings.GetString(-1509013817);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013645));
        bool result = ((NativeBridge.ComparePairs)NativeBridge.GetFunctionDelegate(name))(handle, arg1);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013664));
        return result;
    }
    /// <summary>
    /// No arguments. The returned handle is what other wrappers can later take as their first
    /// argument.
    /// </summary>
    internal static nint CallCreateContext()
    {
        string name = ResourceStrings.GetString(-1509013792);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013645));
        nint result = ((NativeBridge.CreateContext)NativeBridge.GetFunctionDelegate(name))();
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013664));
        return result;
    }
    /// <summary>
    /// As in CallCheckStruct, the MarshalAs on arg2 here has no effect. The LPStr on the
    /// CopyStringInto delegate decides that the text goes out as a null-terminated ANSI string.
    /// </summary>
    internal static bool CallCopyStringInto(nint handle, nint arg1, [MarshalAs(UnmanagedType.LPStr)] string arg2, int arg3)
    {
        string name = ResourceStrings.GetString(-1509013755);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013645));
        bool result = ((NativeBridge.CopyStringInto)NativeBridge.GetFunctionDelegate(name))(handle, arg1, arg2, arg3);
        NativeBridge.LogIfEnabled(name + ResourceStrings.GetString(-1509013664));
        return result;
    }
    /// <summary>
    /// Each nested delegate type below describes the exact native signature for one bound name.
    /// None carries UnmanagedFunctionPointer, so the platform's default calling convention and
    /// character set apply. A signature change here must match the native function exactly, because
    /// nothing checks it before the call.
    /// </summary>
    internal delegate nint HandleForIndex(nint p0, int p1);
    internal delegate void CopyToBuffer(nint p0, nint p1, NativeEnums.NativeFlag p2);
    internal delegate nint GetHandle(nint p0);
    internal delegate double GetDoubleValue(nint p0);
    internal delegate nint CombineHandles(nint p0, nint p1);
    internal delegate nint PairHandleQuery(nint p0, nint p1);
    internal delegate int GetIntValue(nint p0);
    internal delegate nint HandleForSlot(nint p0, int p1);
    /// <summary>
    /// LPArray sends the array as a pointer to its first element; p3 is the only size the native
    /// side sees.
    /// </summary>
    internal delegate uint WriteBuffer(nint p0, nint p1, [MarshalAs(UnmanagedType.LPArray)] byte[] p2, uint p3);
    /// <summary>
    /// p1 is marshalled explicitly as a 4-byte signed int.
    /// </summary>
    internal delegate char GetCharAt(nint p0, [MarshalAs(UnmanagedType.I4)] int p1);
    /// <summary>
    /// Both outputs are explicitly 4-byte floats.
    /// </summary>
    internal delegate void GetFloatPair(nint p0, [MarshalAs(UnmanagedType.R4)] out float p1, [MarshalAs(UnmanagedType.R4)] out float p2);
    internal delegate int GetIntState(nint p0);
    internal delegate nint ResolveHandleIndex(nint p0, int p1);
    internal delegate void ReleaseHandle(nint p0);
    internal delegate int SetIntAt(nint p0, int p1);
    internal delegate int GetIntCount(nint p0);
    internal delegate int GetIntFlag(nint p0);
    internal delegate nint OpenHandle(nint p0);
    internal delegate void FreeResource(nint p0);
    internal delegate int GetIntMode(nint p0);
    internal delegate int GetIntCode(nint p0);
    /// <summary>
    /// The struct is passed by value, so its field layout must match the native parameter.
    /// </summary>
    internal delegate bool CheckHandleInfo(nint p0, NativeMethods.NativeRect p1);
    internal delegate nint LinkHandles(nint p0, nint p1);
    /// <summary>
    /// Two int inputs, then four doubles written back; this layout differs from QueryDoublesFour2,
    /// which takes one int.
    /// </summary>
    internal delegate void QueryDoublesFour(nint p0, int p1, int p2, out double p3, out double p4, out double p5, out double p6);
    internal delegate nint GetHandleState(nint p0);
    internal delegate nint GetHandleSlot(nint p0);
    internal delegate bool IsHandleValid(nint p0);
    internal delegate nint OpenHandlePair(nint p0, nint p1);
    internal delegate void SetGeometry(nint p0, int p1, int p2, int p3, int p4, int p5, double p6, double p7, out int p8, out int p9);
    internal delegate void GetBoundsDoubles(nint p0, int p1, out double p2, out double p3, out double p4, out double p5);
    /// <summary>
    /// No parameters and no result; CallInitialize and the TypeByName entry both refer to this
    /// type.
    /// </summary>
    internal delegate void Initialize();
    internal delegate int ComputeIntSum(nint p0, int p1, int p2);
    internal delegate int GetIntSlot(nint p0);
    internal delegate int SetIntPair(nint p0, int p1);
    internal delegate bool IsEnabled(nint p0);
    internal delegate nint GetSourceHandle(nint p0);
    internal delegate void SetRegion(nint p0, int p1, int p2, int p3, int p4, uint p5);
    internal delegate void CloseHandle(nint p0);
    internal delegate nint GetHandleParent(nint p0);
    internal delegate nint CreateSurface(int p0, int p1, int p2, nint p3, int p4);
    internal delegate void Start();
    /// <summary>
    /// The out int is marshalled explicitly as a 4-byte signed value.
    /// </summary>
    internal delegate int ReadInt(nint p0, [MarshalAs(UnmanagedType.I4)] out int p1);
    internal delegate void SetByteValue(nint p0, byte p1);
    internal delegate void BindHandles(nint p0, nint p1);
    internal delegate int GetIntNumber(nint p0);
    internal delegate void Shutdown(nint p0);
    internal delegate void DrawBatch(nint p0, nint p1, nint p2, int p3, int p4, int p5, int p6, int p7, NativeEnums.NativeRenderFlags p8);
    internal delegate double GetDoubleResult(nint p0);
    internal delegate int GetIntResult(nint p0);
    internal delegate void AttachHandles(nint p0, nint p1);
    /// <summary>
    /// The byte array is sent as a pointer per LPArray, with p1 and p3 as plain ints beside it.
    /// </summary>
    internal delegate int ProcessBytes(nint p0, int p1, [MarshalAs(UnmanagedType.LPArray)] byte[] p2, int p3);
    internal delegate nint CreateContext();
    internal delegate uint GetUintResult(nint p0);
    internal delegate void Stop(nint p0);
    internal delegate int GetIntIndex(nint p0);
    internal delegate uint GetUintPair(nint p0, nint p1);
    /// <summary>
    /// Return type kq is marshalled as declared; the wrapper hands it back without change.
    /// </summary>
    internal delegate kq GetStatus(nint p0);
    internal delegate void ApplyRegion(nint p0, nint p1, int p2, int p3, int p4, int p5, int p6, NativeEnums.NativeRenderFlags p7);
    internal delegate void ApplyRegionWithOutput(nint p0, nint p1, int p2, int p3, int p4, int p5, int p6, NativeEnums.NativeRenderFlags p7, out int p8);
    internal delegate int GetIntIdentity(nint p0);
    internal delegate uint ReadBytesCount(nint p0, [MarshalAs(UnmanagedType.LPArray)] byte[] p1, uint p2);
    internal delegate bool ComparePairs(nint p0, nint p1);
    internal delegate int WriteBytesInts(nint p0, int p1, int p2, byte[] p3);
    /// <summary>
    /// p2 is sent as a null-terminated ANSI string; p3 is a separate int.
    /// </summary>
    internal delegate bool CopyStringInto(nint p0, nint p1, [MarshalAs(UnmanagedType.LPStr)] string p2, int p3);
    internal delegate uint GetUintHandle(nint p0);
    internal delegate int GetIntTag(nint p0);
    internal delegate void DisposeHandle(nint p0);
    /// <summary>
    /// p1 is an ANSI string and p2 a pointer to the first array element; p3 is passed as given.
    /// </summary>
    internal delegate int WriteNamedBuffer(nint p0, [MarshalAs(UnmanagedType.LPStr)] string p1, [MarshalAs(UnmanagedType.LPArray)] byte[] p2, int p3);
    internal delegate void QueryDoublesSix(nint p0, int p1, int p2, int p3, int p4, int p5, out double p6, out double p7, out double p8, out double p9, out double p10, out double p11);
    internal delegate void FinishHandle(nint p0);
    internal delegate nint GetPairHandle(nint p0, nint p1);
    internal delegate int GetIntMark(nint p0);
    internal delegate int QueryDoublePair(nint p0, int p1, out double p2, out double p3);
    /// <summary>
    /// p1 follows the LPStruct attribute and is followed by four float outputs.
    /// </summary>
    internal delegate void QueryFloats(nint p0, [MarshalAs(UnmanagedType.LPStruct)] NativeMethods.ij p1, out float p2, out float p3, out float p4, out float p5);
    internal delegate nint SafeHandleCreate(SafeHandle p0, int p1, string p2);
    internal delegate nint GetHandleLink(nint p0);
    internal delegate nint PairHandleResult(nint p0, nint p1);
    internal delegate int CompareInts(nint p0, int p1);
    internal delegate int GetIntReading(nint p0);
    internal delegate void SetIntUint(nint p0, int p1, uint p2);
    internal delegate nint ProcessBytesHandle(nint p0, byte[] p1, NativeEnums.NativeSearchFlags p2, int p3);
    internal delegate void FreeSurface(nint p0);
    /// <summary>
    /// p1 is in and out through ref; p2 is out only.
    /// </summary>
    internal delegate bool TryGetHandle(nint p0, ref int p1, out nint p2);
    internal delegate void GetIntOut(nint p0, int p1, out int p2);
    internal delegate nint GetHandleLater(nint p0);
    /// <summary>
    /// The R8 attributes state the default 8-byte double marshalling explicitly; the shape is one
    /// int followed by four doubles.
    /// </summary>
    internal delegate void QueryDoublesFour2(nint p0, int p1, [MarshalAs(UnmanagedType.R8)] out double p2, [MarshalAs(UnmanagedType.R8)] out double p3, [MarshalAs(UnmanagedType.R8)] out double p4, [MarshalAs(UnmanagedType.R8)] out double p5);
    internal delegate void SetInfo(nint p0, NativeEnums.NativeSaveFlags p1);
    internal delegate uint ReadUints(nint p0, byte[] p1, uint p2);
    /// <summary>
    /// p1 follows the LPStruct attribute; p2 is a plain int.
    /// </summary>
    internal delegate bool CheckStruct(nint p0, [MarshalAs(UnmanagedType.LPStruct)] NativeWriter p1, int p2);
    internal delegate int GetIntMeasure(nint p0);
    internal delegate nint GetHandleByOffset(nint p0, int p1);
    /// <summary>
    /// Two plain parameters and a string with default delegate string marshalling, returning a
    /// handle.
    /// </summary>
    internal delegate nint CreateNamedHandle(nint p0, int p1, string p2);
}
