#!/usr/bin/env python3
"""Writes shaders/Mask.xnb from Mask.frag: an XNB (DesktopGL) holding an MGFX effect (version 10,
OpenGL profile) with one technique and one pass whose pixel shader is Mask.frag and whose vertex
shader is left to SpriteBatch. Parameters: Texture (sampler ps_s0, the texture being drawn),
MaskTexture (sampler ps_s1), wind (float, ps_uniforms_vec4[0].x), tiling (float2, [1].xy).
Run it again after changing Mask.frag: python3 make_mask.py"""
import os, struct, zlib

HERE = os.path.dirname(os.path.abspath(__file__))

def s7(text):  # BinaryWriter.Write(string): 7-bit encoded length, then UTF-8 bytes
    data = text.encode("utf-8"); n = len(data); out = b""
    while n >= 0x80:
        out += bytes([n & 0x7F | 0x80]); n >>= 7
    return out + bytes([n]) + data

i32 = lambda v: struct.pack("<i", v)
u16 = lambda v: struct.pack("<H", v)
u8 = lambda v: struct.pack("<B", v)

def param(cls, typ, name, rows, cols, data=None):
    # class (0 scalar, 1 vector, 3 object), type (3 single, 7 texture2D), name, semantic,
    # annotations, rows, columns, elements, struct members, initial values
    out = u8(cls) + u8(typ) + s7(name) + s7("") + i32(0) + u8(rows) + u8(cols) + i32(0) + i32(0)
    if data is not None:
        out += b"".join(struct.pack("<f", v) for v in data)
    return out

def sampler(slot, name, param_index, state=None):
    # type 0 (2D), texture slot, sampler slot, optional state, GLSL name, parameter index
    out = u8(0) + u8(slot) + u8(slot)
    if state is None:
        out += u8(0)
    else:  # address U, V, W, border colour, filter, max anisotropy, max mip level, mip bias
        out += u8(1) + bytes(state[:3]) + bytes(4) + u8(state[3]) + i32(4) + i32(0) + struct.pack("<f", 0)
    return out + s7(name) + u8(param_index)

def effect():
    glsl = open(os.path.join(HERE, "Mask.frag"), "rb").read()
    body = i32(1)                                               # constant buffers
    body += s7("ps_uniforms_vec4") + struct.pack("<h", 32) + i32(2) + i32(2) + u16(0) + i32(3) + u16(16)
    body += i32(1)                                              # shaders
    body += u8(0) + i32(len(glsl)) + glsl                       # pixel shader, GLSL source
    body += u8(2) + sampler(0, "ps_s0", 0) + sampler(1, "ps_s1", 1, (1, 1, 1, 1))  # mask: point, clamp
    body += u8(1) + u8(0)                                       # constant buffer 0
    body += u8(0)                                               # no vertex attributes
    body += i32(4)                                              # parameters
    body += param(3, 7, "Texture", 0, 0)
    body += param(3, 7, "MaskTexture", 0, 0)
    body += param(0, 3, "wind", 1, 1, [0.0])
    body += param(1, 3, "tiling", 1, 2, [1.0, 1.0])
    body += i32(1) + s7("Mask") + i32(0)                        # technique
    body += i32(1) + s7("P0") + i32(0) + i32(-1) + i32(0)       # pass: no vertex shader, pixel shader 0
    body += u8(0) + u8(0) + u8(0)                               # no blend, depth or rasterizer state
    key = zlib.crc32(body) - (1 << 31)
    return b"MGFX" + u8(10) + u8(0) + i32(key) + body + b"MGFX"

def xnb(payload, reader):
    content = s7(reader) + i32(0) + u8(0) + u8(1) + i32(len(payload)) + payload
    # readers: 1, reader name, version; shared resources: 0; object of reader 1: EffectReader data
    content = u8(1) + content
    return b"XNBd" + u8(5) + u8(0) + i32(10 + len(content)) + content

with open(os.path.join(HERE, "Mask.xnb"), "wb") as f:
    f.write(xnb(effect(), "Microsoft.Xna.Framework.Content.EffectReader, MonoGame.Framework"))
