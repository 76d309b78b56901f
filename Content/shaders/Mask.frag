// Pixel shader of the effect shaders/Mask (GLSL for MonoGame's OpenGL backend; the vertex shader is
// SpriteBatch's own). It tiles the weather texture drawn by MaskShader.Draw `tiling` times over the
// screen, moves it sideways by `wind` and shows it only where the mask texture is opaque.
#ifdef GL_ES
precision mediump float;
precision mediump int;
#endif

uniform vec4 ps_uniforms_vec4[2];
#define wind ps_uniforms_vec4[0].x
#define tiling ps_uniforms_vec4[1].xy
uniform sampler2D ps_s0;
uniform sampler2D ps_s1;
varying vec4 vFrontColor;
varying vec4 vTexCoord0;

void main()
{
	vec4 weather = texture2D(ps_s0, vTexCoord0.xy * tiling + vec2(wind, 0.0));
	gl_FragColor = weather * vFrontColor * texture2D(ps_s1, vTexCoord0.xy).a;
}
