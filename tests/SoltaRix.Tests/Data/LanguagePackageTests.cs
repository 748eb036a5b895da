/*
 * Checks that the en-us language package holds every key that SoltaRix and VisualizerTool look up.
 * Neither assembly is loaded as code: each one is read with PEReader, and every method body is
 * decoded into opcode and operand pairs. From these pairs the test takes the string literals that
 * sit just before a package indexer, a ContainsKey call or a GetLanguage call, and it also takes
 * the string constants of the named key classes. LanguageHelper then loads en-us, and the test
 * fails with a list of any collected key the package lacks. The "LanguageHelper" collection is
 * shared with FrameworkTests, which also changes LanguageHelper's static state, so xUnit never
 * runs the two classes at the same time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection.Emit;
using System.Reflection.Metadata;
using System.Reflection.Metadata.Ecma335;
using System.Reflection.PortableExecutable;
using LanleVel.MVVM.Framework;
using Xunit;

namespace SoltaRix.Tests.Data
{
    [Collection("LanguageHelper")]
    public class LanguagePackageTests
    {
        /// <summary>
        /// Built from every public static field of OpCodes and keyed by OpCode.Value. Two-byte
        /// opcodes have values of the form 0xFE00 | n as a short, which is exactly how Decode
        /// rebuilds them.
        /// </summary>
        private static readonly Dictionary<short, OpCode> OpCodeByValue = typeof(OpCodes).GetFields()
            .Select(f => (OpCode)f.GetValue(null)).ToDictionary(o => o.Value);

        [Fact]
        public void EnUsHoldsEveryLiteralKeyBothProgramsLookUp()
        {
            // The programs' IL is read as metadata: loading their WPF types does not work here.
            var keys = new SortedSet<string>(StringComparer.Ordinal);
            // An ordinal SortedSet drops the keys that both programs use, so each missing key is
            // reported once and the report is in a stable order.
            keys.UnionWith(LookedUpKeys(typeof(global::SoltaRix.Helpers.LanguageSetHelper).Assembly.Location,
                "SoltaRix.Contracts.Controller.LanguageConsts"));
            keys.UnionWith(LookedUpKeys(typeof(global::VisualizerTool.Consts.GenericKey).Assembly.Location,
                "VisualizerTool.Consts.GenericKey"));

            LanguageHelper.ReadCacheByString("en-us");
            Dictionary<string, string> package = LanguageHelper.languages["en-us"].Package;

            // The floor makes the test fail if the IL scan stops matching the code's patterns.
            // Otherwise an almost empty key set would make the missing-key check pass without
            // checking anything.
            Assert.True(keys.Count > 500, "keys found in the IL: " + keys.Count);
            string[] missing = keys.Where(k => !package.ContainsKey(k)).ToArray();
            Assert.True(missing.Length == 0, "en-us lacks: " + string.Join(", ", missing));
        }

        /// <summary>
        /// Each string loaded right before the indexer (or ContainsKey) of a language package:
        /// LanguageHelper.CurrentPackage, a LanguageModel's Package, a local or field holding one,
        /// or RegisterExtendGlobal's argument; each string passed straight to
        /// LanguageSetHelper.GetLanguage; and the constants of the key classes named.
        /// </summary>
        private static IEnumerable<string> LookedUpKeys(string path, params string[] keyClasses)
        {
            var keys = new List<string>();
            using (var pe = new PEReader(File.OpenRead(path)))
            {
                MetadataReader md = pe.GetMetadataReader();
                var bodies = new List<KeyValuePair<string, List<KeyValuePair<OpCode, int>>>>();
                // A method with RelativeVirtualAddress 0, such as an abstract or extern one, has
                // no IL body and is skipped. Each body keeps its method name so that
                // RegisterExtendGlobal can be recognised later.
                foreach (MethodDefinitionHandle handle in md.MethodDefinitions)
                {
                    MethodDefinition method = md.GetMethodDefinition(handle);
                    if (method.RelativeVirtualAddress != 0)
                    {
                        bodies.Add(new KeyValuePair<string, List<KeyValuePair<OpCode, int>>>(md.GetString(method.Name),
                            Decode(pe.GetMethodBody(method.RelativeVirtualAddress).GetILReader())));
                    }
                }
                // Matches on the getter's name only, so a get_CurrentPackage or get_Package of any
                // type counts as returning a package.
                Func<KeyValuePair<OpCode, int>, bool> givesPackage = i => (i.Key == OpCodes.Call || i.Key == OpCodes.Callvirt)
                    && (MemberName(md, i.Value) == "get_CurrentPackage" || MemberName(md, i.Value) == "get_Package");
                // The list is skipped by one, so index n in Where is the instruction that comes
                // just before: for [call get_Package, stfld F], the stfld sits at n = 0,
                // b.Value[0] is the call, and F's token is added. Because this runs over all
                // bodies first, a field filled in one method still counts when another method
                // reads it.
                var packageFields = new HashSet<int>(bodies.SelectMany(b => b.Value.Skip(1)
                    .Where((i, n) => (i.Key == OpCodes.Stfld || i.Key == OpCodes.Stsfld) && givesPackage(b.Value[n]))
                    .Select(i => i.Value)));
                foreach (var body in bodies)
                {
                    List<KeyValuePair<OpCode, int>> il = body.Value;
                    // Holds one entry per local slot, is rebuilt for each method, and follows
                    // instruction order only. A store that comes straight from a package getter
                    // adds the slot, and any other store to that slot removes it again.
                    var packageLocals = new HashSet<int>();
                    // Starting at 1 and stopping one short of the end keeps il[n - 1] and il[n +
                    // 1] in range.
                    for (int n = 1; n < il.Count - 1; n++)
                    {
                        if (il[n].Key.Name.StartsWith("stloc"))
                        {
                            int local = LocalIndex(il[n]);
                            if (givesPackage(il[n - 1])) packageLocals.Add(local); else packageLocals.Remove(local);
                        }
                        if (il[n].Key != OpCodes.Ldstr) continue;
                        bool isCall = il[n + 1].Key == OpCodes.Call || il[n + 1].Key == OpCodes.Callvirt;
                        string target = isCall ? MemberName(md, il[n + 1].Value) : null;
                        KeyValuePair<OpCode, int> before = il[n - 1];
                        // The instruction before ldstr pushed the receiver. In
                        // RegisterExtendGlobal, ldarg.1 is taken to be the package argument.
                        // Because the prefix test is "ldloc", ldloca also counts as a package
                        // local.
                        bool onPackage = givesPackage(before)
                            || (before.Key.Name.StartsWith("ldloc") && packageLocals.Contains(LocalIndex(before)))
                            || ((before.Key == OpCodes.Ldfld || before.Key == OpCodes.Ldsfld) && packageFields.Contains(before.Value))
                            || (before.Key == OpCodes.Ldarg_1 && body.Key == "RegisterExtendGlobal");
                        // A literal passed to GetLanguage counts whatever comes before it, and
                        // literals used on a package count only for get_Item or ContainsKey.
                        if ((onPackage && (target == "get_Item" || target == "ContainsKey")) || target == "GetLanguage")
                        {
                            // The ldstr operand is a user-string token, and its low 24 bits are
                            // the offset into the #US heap.
                            keys.Add(md.GetUserString(MetadataTokens.UserStringHandle(il[n].Value & 0xFFFFFF)));
                        }
                    }
                }
                // A key class is matched on "Namespace.Name". Only fields that have a metadata
                // constant are read, and each constant blob is read whole as UTF-16, the encoding
                // of string constants in metadata.
                foreach (TypeDefinition type in md.TypeDefinitions.Select(md.GetTypeDefinition)
                    .Where(t => keyClasses.Contains(md.GetString(t.Namespace) + "." + md.GetString(t.Name))))
                {
                    foreach (FieldDefinition field in type.GetFields().Select(md.GetFieldDefinition).Where(f => !f.GetDefaultValue().IsNil))
                    {
                        BlobReader value = md.GetBlobReader(md.GetConstant(field.GetDefaultValue()).Value);
                        keys.Add(value.ReadUTF16(value.Length));
                    }
                }
            }
            return keys;
        }

        /// <summary>
        /// Turns a method body into one opcode and operand pair per instruction. A byte of 0xFE
        /// starts a two-byte opcode. One-byte, two-byte and four-byte operands are kept, and
        /// eight-byte operands are skipped and stored as 0. A switch skips its table: with 3
        /// targets it reads the count and then moves on 12 bytes. ShortInlineR falls to the default
        /// case, which reads the right 4 bytes.
        /// </summary>
        private static List<KeyValuePair<OpCode, int>> Decode(BlobReader il)
        {
            var result = new List<KeyValuePair<OpCode, int>>();
            while (il.RemainingBytes > 0)
            {
                short value = il.ReadByte();
                if (value == 0xFE) value = (short)(0xFE00 | il.ReadByte());
                OpCode op = OpCodeByValue[value];
                int operand = 0;
                switch (op.OperandType)
                {
                    case OperandType.InlineNone: break;
                    case OperandType.ShortInlineBrTarget:
                    case OperandType.ShortInlineI:
                    case OperandType.ShortInlineVar: operand = il.ReadByte(); break;
                    case OperandType.InlineVar: operand = il.ReadUInt16(); break;
                    case OperandType.InlineI8:
                    case OperandType.InlineR: il.ReadInt64(); break;
                    case OperandType.InlineSwitch: int count = il.ReadInt32(); il.Offset += 4 * count; break;
                    default: operand = il.ReadInt32(); break;
                }
                result.Add(new KeyValuePair<OpCode, int>(op, operand));
            }
            return result;
        }

        /// <summary>
        /// Short forms carry the index in their name: "stloc.3" has 7 characters with a digit last,
        /// so it gives 3. "stloc.s" ends in 's', and longer names such as "ldloca.s" fail the
        /// length test, so those use the operand.
        /// </summary>
        private static int LocalIndex(KeyValuePair<OpCode, int> instruction)
        {
            string name = instruction.Key.Name;
            return name.Length == 7 && char.IsDigit(name[6]) ? name[6] - '0' : instruction.Value;
        }

        /// <summary>
        /// A token's top byte selects the metadata table, and its low 24 bits give the row. A
        /// MethodSpecification, which is a generic instantiation, is resolved to the method it
        /// instantiates. Any other table gives null, which matches no target name.
        /// </summary>
        private static string MemberName(MetadataReader md, int token)
        {
            switch ((HandleKind)(token >> 24))
            {
                case HandleKind.MethodDefinition:
                    return md.GetString(md.GetMethodDefinition(MetadataTokens.MethodDefinitionHandle(token & 0xFFFFFF)).Name);
                case HandleKind.MemberReference:
                    return md.GetString(md.GetMemberReference(MetadataTokens.MemberReferenceHandle(token & 0xFFFFFF)).Name);
                case HandleKind.MethodSpecification:
                    return MemberName(md, MetadataTokens.GetToken(md.GetMethodSpecification(MetadataTokens.MethodSpecificationHandle(token & 0xFFFFFF)).Method));
                default:
                    return null;
            }
        }
    }
}
