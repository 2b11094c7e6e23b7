// The plain parts that the host's scenes are built of, shared by the scene table and the rigs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static class SceneParts
    {
        public static GameObject Child(GameObject parent, string name, bool active = true)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            go.SetActive(active);
            return go;
        }

        // The close button that a dialog holds: it hides the dialog.
        public static Button CloseButton(GameObject dialog)
        {
            var close = Child(dialog, "close").AddComponent<Button>();
            close.onClick.AddListener(() => dialog.SetActive(false));
            return close;
        }

        // A blank placeholder object (one that answers GetComponent and Find with blank ones, as the
        // engine makes for lost scene data): a copy of the placeholder asset that Resources gives.
        public static GameObject Blank(string name, Transform parent)
        {
            GameObject go = UnityEngine.Object.Instantiate(Resources.Load<GameObject>(name), parent);
            go.name = name;
            return go;
        }

        static readonly Dictionary<short, OpCode> Codes = typeof(OpCodes).GetFields().Select(f => (OpCode)f.GetValue(null)).ToDictionary(o => o.Value);

        // The offsets in a method body (IL) where its instructions start, so that a scan reads no operand as an
        // opcode (a metadata token's bytes differ from one build to the next).
        public static IEnumerable<int> Starts(byte[] il)
        {
            for (int i = 0; i < il.Length;)
            {
                yield return i;
                OpCode op = Codes[il[i] == 0xFE ? unchecked((short)(0xFE00 | il[i + 1])) : il[i]];
                i += op.Size + op.OperandType switch
                {
                    OperandType.InlineNone => 0,
                    OperandType.ShortInlineBrTarget or OperandType.ShortInlineI or OperandType.ShortInlineVar => 1,
                    OperandType.InlineVar => 2,
                    OperandType.InlineI8 or OperandType.InlineR => 8,
                    OperandType.InlineSwitch => 4 + 4 * BitConverter.ToInt32(il, i + op.Size),
                    _ => 4,
                };
            }
        }

        // At il[i], an array field read at a constant index (ldfld a; ldc.i4 n; ldelem): the length that
        // the index needs (n + 1), else 0.
        public static int ConstantIndex(byte[] il, int i)
        {
            if (il[i] != 0x7B || i + 7 >= il.Length)
                return 0;
            int j = i + 5, n = -1;
            if (il[j] >= 0x16 && il[j] <= 0x1E)
                n = il[j++] - 0x16;
            else if (il[j] == 0x1F)
            {
                n = (sbyte)il[j + 1];
                j += 2;
            }
            return n >= 0 && (il[j] == 0x9A || il[j] == 0xA3 || il[j] == 0x8F) ? n + 1 : 0;
        }

        // Whether the app's code turns the object of field f by a drag: it reads f (or an entry of it,
        // ldfld f; index; ldelem.ref) and gets that object's LeanTouchRotateX (of either namespace).
        public static bool Turned(FieldInfo f) => Turning.Value.Contains(f.MetadataToken);

        static readonly Lazy<HashSet<int>> Turning = new Lazy<HashSet<int>>(() =>
        {
            const BindingFlags all = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            var fields = new HashSet<int>();
            foreach (MethodInfo m in typeof(LeanTouchRotateX).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters).SelectMany(t => t.GetMethods(all)))
            {
                byte[] il = m.GetMethodBody()?.GetILAsByteArray() ?? new byte[0];
                int[] at = Starts(il).ToArray();
                for (int k = 0; k + 1 < at.Length; k++)
                {
                    int call = k + 3 < at.Length && il[at[k + 2]] == 0x9A ? at[k + 3] : at[k + 1];
                    if (il[at[k]] == 0x7B && (il[call] == 0x6F || il[call] == 0x28) && !m.IsGenericMethod
                        && m.Module.ResolveMethod(BitConverter.ToInt32(il, call + 1)) is MethodInfo get && get.Name == "GetComponent"
                        && get.IsGenericMethod && get.GetGenericArguments()[0].Name == "LeanTouchRotateX")
                        fields.Add(BitConverter.ToInt32(il, at[k] + 1));
                }
            }
            return fields;
        });
    }
}
